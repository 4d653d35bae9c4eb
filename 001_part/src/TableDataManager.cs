using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The furnishing table, read once from Resources/Data/Table.json on first use and keyed by ID.
/// </summary>
public class TableDataManager
{
    private static TableDataManager m_singlenton;

    private Dictionary<int, TableData> m_TableDic;

    public TableDataManager()
    {
        m_TableDic = new Dictionary<int, TableData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Table");
        foreach (TableData row in JsonMapper.ToObject<List<TableData>>(text.text))
        {
            m_TableDic[row.ID] = row;
        }
    }

    public static TableDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new TableDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public TableData GetData(int id)
    {
        TableData data;
        m_TableDic.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// The furnishing row of the item kind InTempID (through its item row's AttributeId); null when
    /// the item table or this one lacks it.
    /// </summary>
    public TableData GetDataOfItem(int InTempID)
    {
        ItemData item = ItemDataManager.GetSinglenton().GetData(InTempID);
        return item == null ? null : GetData(item.AttributeId);
    }
}
