using UnityEngine;

/// <summary>
/// The task window of the UI scene. uiSceneLoaded3 tells code that waits for the UI scene (the
/// party prize window) that it is loaded.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public static TaskManager singleton;

    /// <summary>True once the UI scene holding this manager has started.</summary>
    public bool uiSceneLoaded3;
    /// <summary>The task window.</summary>
    public GameObject taskWindow;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        uiSceneLoaded3 = true;
    }

    void OnDestroy()
    {
        uiSceneLoaded3 = false;
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// Opens the task window, or closes it when open.
    /// </summary>
    public void DisplayTask()
    {
        if (taskWindow != null)
        {
            GUIManager.singleton.UISkip(taskWindow, true, true, true);
        }
    }
}
