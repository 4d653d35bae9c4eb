using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The festival tips, read once from Resources/Data/FestivalTip.json on first use and keyed by
/// the holiday ID as the onHoliday push gives it (a string).
/// </summary>
public class FestivalTipDataManager
{
    public class FestivalTip
    {
        public string ID;
        public string Content;
    }

    private static FestivalTipDataManager m_singleton;

    private Dictionary<string, FestivalTip> m_TipDic;

    public FestivalTipDataManager()
    {
        m_TipDic = new Dictionary<string, FestivalTip>();
        TextAsset text = (TextAsset)Resources.Load("Data/FestivalTip");
        foreach (FestivalTip row in JsonMapper.ToObject<List<FestivalTip>>(text.text))
        {
            m_TipDic[row.ID] = row;
        }
    }

    public static FestivalTipDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new FestivalTipDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a holiday the table lacks.
    /// </summary>
    public FestivalTip GetDataByKey(string holidayId)
    {
        FestivalTip data;
        m_TipDic.TryGetValue(holidayId, out data);
        return data;
    }
}
