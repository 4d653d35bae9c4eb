using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The food contest tiers, read once from Resources/Data/FoodMatch.json on first use and keyed by ID.
/// </summary>
public class FoodMatchDataManager
{
    private static FoodMatchDataManager m_singlenton;

    private Dictionary<int, FoodMatchData> m_MatchDic;

    public FoodMatchDataManager()
    {
        m_MatchDic = new Dictionary<int, FoodMatchData>();
        TextAsset text = (TextAsset)Resources.Load("Data/FoodMatch");
        foreach (FoodMatchData row in JsonMapper.ToObject<List<FoodMatchData>>(text.text))
        {
            m_MatchDic[row.ID] = row;
        }
    }

    public static FoodMatchDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new FoodMatchDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for a tier the table lacks.
    /// </summary>
    public FoodMatchData GetDataByKey(int id)
    {
        FoodMatchData data;
        m_MatchDic.TryGetValue(id, out data);
        return data;
    }
}
