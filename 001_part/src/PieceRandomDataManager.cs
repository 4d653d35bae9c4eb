using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The star ranges of the recipe piece filter, read once from Resources/Data/PieceRandom.json on
/// first use: for each tier (CookBookCp.CpType Primary, Middle, High) the lowest and highest star
/// it shows, both included.
/// </summary>
public class PieceRandomDataManager
{
    public class PieceRandom
    {
        public int Type;
        public int[] NeedLevel;
    }

    private static PieceRandomDataManager m_singlenton;

    private Dictionary<int, PieceRandom> m_RandomDic;

    public PieceRandomDataManager()
    {
        m_RandomDic = new Dictionary<int, PieceRandom>();
        TextAsset text = (TextAsset)Resources.Load("Data/PieceRandom");
        foreach (PieceRandom row in JsonMapper.ToObject<List<PieceRandom>>(text.text))
        {
            m_RandomDic[row.Type] = row;
        }
    }

    public static PieceRandomDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new PieceRandomDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// [lowest star, highest star] of the tier; null for a tier the table lacks.
    /// </summary>
    public int[] GetNeedLevel(CookBookCp.CpType type)
    {
        PieceRandom data;
        if (m_RandomDic.TryGetValue((int)type, out data))
        {
            return data.NeedLevel;
        }
        return null;
    }
}
