using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The scenery table that TimeManager turns into its season settings, read once from
/// Resources/Data/EnvironMentConfig.json when singleton is first asked for and keyed by ID.
/// </summary>
public class EnvironMentConfigDataManager
{
    private static EnvironMentConfigDataManager m_singleton;

    public Dictionary<int, EnvironMentConfigData> dic;

    public static EnvironMentConfigDataManager singleton
    {
        get
        {
            if (m_singleton == null)
            {
                m_singleton = new EnvironMentConfigDataManager();
            }
            return m_singleton;
        }
    }

    public EnvironMentConfigDataManager()
    {
        dic = new Dictionary<int, EnvironMentConfigData>();
        JsonMapper.RegisterImporter<string, Color>(ParseColor);
        TextAsset text = (TextAsset)Resources.Load("Data/EnvironMentConfig");
        foreach (EnvironMentConfigData row in JsonMapper.ToObject<List<EnvironMentConfigData>>(text.text))
        {
            dic[row.ID] = row;
        }
    }

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA" to a colour; alpha is 1 when left out.
    /// </summary>
    private static Color ParseColor(string hex)
    {
        string digits = hex.TrimStart('#');
        float r = Convert.ToInt32(digits.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(digits.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(digits.Substring(4, 2), 16) / 255f;
        float a = digits.Length >= 8 ? Convert.ToInt32(digits.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }
}
