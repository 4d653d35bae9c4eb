using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The daily activity prizes, read once from Resources/Data/BriskPrize.json on first use and keyed
/// by their points, lowest first as in the file.
/// </summary>
public class BriskPrizeDataManager
{
    private static BriskPrizeDataManager m_singlenton;

    private Dictionary<int, BriskPrizeData> m_PrizeDic;

    public BriskPrizeDataManager()
    {
        m_PrizeDic = new Dictionary<int, BriskPrizeData>();
        TextAsset text = (TextAsset)Resources.Load("Data/BriskPrize");
        foreach (BriskPrizeData row in JsonMapper.ToObject<List<BriskPrizeData>>(text.text))
        {
            m_PrizeDic[row.ID] = row;
        }
    }

    public static BriskPrizeDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new BriskPrizeDataManager();
        }
        return m_singlenton;
    }

    public Dictionary<int, BriskPrizeData> GetAllData()
    {
        return m_PrizeDic;
    }
}
