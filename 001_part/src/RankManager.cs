using UnityEngine;

/// <summary>
/// The ranking screen. A ranked player's details offer an add-friend button, which goes through
/// AddAndVisit.AddFriend; when the server accepts, the button goes.
/// </summary>
public class RankManager : MonoBehaviour
{
    public static RankManager singleton;

    /// <summary>The add-friend button of the ranked player's details.</summary>
    public GameObject addFriendButton;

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
    /// The player added from the ranking is now a friend.
    /// </summary>
    public void AddFriSucess()
    {
        if (addFriendButton != null)
        {
            addFriendButton.SetActive(false);
        }
    }
}
