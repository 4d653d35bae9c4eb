using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's achievements (taskDir, filled by AchievementDao from the server) and the
/// achievement list screen that shows them, one row per achievement named after its id.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager singleton;
    /// <summary>The player's achievements by id, with their progress.</summary>
    public static Dictionary<int, AchievementTask> taskDir = new Dictionary<int, AchievementTask>();

    /// <summary>The list's grid.</summary>
    public UIGrid grid;
    /// <summary>A row: labels "Name" and "Num" (progress as current/need).</summary>
    public GameObject itemPrefab;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Opened, the list shows every achievement with its progress.
    /// </summary>
    void OnEnable()
    {
        foreach (AchievementTask task in taskDir.Values)
        {
            UpdateAchieveList(task, null);
        }
    }

    void OnDestroy()
    {
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// Shows task in item, or (item null) in the task's row of the list, added when missing.
    /// </summary>
    public void UpdateAchieveList(AchievementTask task, GameObject item)
    {
        if (task == null)
        {
            return;
        }
        if (item == null)
        {
            if (grid == null)
            {
                return;
            }
            Transform row = grid.transform.Find(task.id.ToString());
            if (row != null)
            {
                item = row.gameObject;
            }
            else
            {
                if (itemPrefab == null)
                {
                    return;
                }
                item = Instantiate(itemPrefab) as GameObject;
                item.name = task.id.ToString();
                item.transform.parent = grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                grid.repositionNow = true;
            }
        }
        SetLabel(item, "Name", task.name);
        SetLabel(item, "Num", task.currentNum + "/" + task.needNum);
    }

    static void SetLabel(GameObject item, string child, string text)
    {
        Transform t = item.transform.Find(child);
        UILabel label = t != null ? t.GetComponent<UILabel>() : null;
        if (label != null)
        {
            label.text = text;
        }
    }
}
