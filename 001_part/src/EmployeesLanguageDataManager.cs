using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The staff lines, read once from Resources/Data/EmployeesLanguage.json on first use: one line
/// per EmployeesLanguageType. A Crisis line marks with # where the employee's wish goes.
/// </summary>
public class EmployeesLanguageDataManager
{
    /// <summary>
    /// One row of the table.
    /// </summary>
    public class LanguageRow
    {
        public int Type;
        public string Content;
    }

    private static EmployeesLanguageDataManager m_singleton;

    private Dictionary<int, string> m_LanguageDic;

    public EmployeesLanguageDataManager()
    {
        m_LanguageDic = new Dictionary<int, string>();
        TextAsset text = (TextAsset)Resources.Load("Data/EmployeesLanguage");
        foreach (LanguageRow row in JsonMapper.ToObject<List<LanguageRow>>(text.text))
        {
            m_LanguageDic[row.Type] = row.Content;
        }
    }

    public static EmployeesLanguageDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new EmployeesLanguageDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Empty for a kind the table lacks.
    /// </summary>
    public string GetLanguage(EmployeesLanguageType InType)
    {
        string content;
        return m_LanguageDic.TryGetValue((int)InType, out content) ? content : string.Empty;
    }
}
