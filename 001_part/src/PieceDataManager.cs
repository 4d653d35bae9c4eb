using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The recipe piece table, read once from Resources/Data/Piece.json on first use and keyed by Id.
/// </summary>
public class PieceDataManager
{
    private static PieceDataManager m_singlenton;

    private Dictionary<int, PieceData> m_PieceDic;

    public PieceDataManager()
    {
        m_PieceDic = new Dictionary<int, PieceData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Piece");
        foreach (PieceData row in JsonMapper.ToObject<List<PieceData>>(text.text))
        {
            m_PieceDic[row.Id] = row;
        }
    }

    public static PieceDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new PieceDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an Id the table lacks.
    /// </summary>
    public PieceData GetData(int id)
    {
        PieceData data;
        m_PieceDic.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// The pieces of one restaurant, in the table's order.
    /// </summary>
    public List<PieceData> GetAllListData(int restaurantId)
    {
        List<PieceData> list = new List<PieceData>();
        foreach (PieceData data in m_PieceDic.Values)
        {
            if (data.Restaurant == restaurantId)
            {
                list.Add(data);
            }
        }
        return list;
    }
}
