using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The rain-time table, read once from Resources/Data/TimeLength.json on first use; its IDs run
/// from 1 to the number of rows, as the clock picks one at random.
/// </summary>
public class TimeLengthDataManager
{
    private static TimeLengthDataManager m_singleton;

    public Dictionary<int, TimeLength> TimeLengthDir { get; private set; }

    public TimeLengthDataManager()
    {
        TimeLengthDir = new Dictionary<int, TimeLength>();
        TextAsset text = (TextAsset)Resources.Load("Data/TimeLength");
        foreach (TimeLength row in JsonMapper.ToObject<List<TimeLength>>(text.text))
        {
            TimeLengthDir[row.ID] = row;
        }
    }

    public static TimeLengthDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new TimeLengthDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public TimeLength GetData(int id)
    {
        TimeLength data;
        TimeLengthDir.TryGetValue(id, out data);
        return data;
    }
}
