using UnityEngine;

/// <summary>
/// The reconnect screen shown while the game server is lost.
/// </summary>
public class ReConnectUIManager : MonoBehaviour
{
    public static ReConnectUIManager singleton;

    /// <summary>The reconnect panel.</summary>
    public GameObject content;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// The login went through again: the reconnect panel closes.
    /// </summary>
    public void Connected()
    {
        if (content != null && content.activeSelf)
        {
            GUIManager.singleton.UISkip(content, true, true, true);
        }
    }
}
