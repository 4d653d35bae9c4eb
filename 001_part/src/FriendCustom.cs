using UnityEngine;

/// <summary>
/// A friend who comes as a customer (object named "FriCustomer_&lt;RoleID&gt;"). Its name tag floats
/// over its head on the UI's "Communication" node; the tag steps aside (SetTopTipState(false))
/// while a speech bubble is shown over the friend.
/// </summary>
public class FriendCustom : FloatingTips
{
    public GameObject topTip;
    private bool topTipState = true;

    /// <summary>
    /// Makes the name tag (prefab Communication/FriendName) for this friend.
    /// </summary>
    public void Init(raltavioGameObjectFriend InFriend)
    {
        GameObject ui = GameObject.Find("UISystem");
        Transform commuTrans = ui != null ? ui.transform.Find("Communication") : null;
        topTip = Instantiate(Resources.Load("Communication/FriendName")) as GameObject;
        if (topTip == null)
        {
            Debuger.LogError("Resources.Load(Communication/FriendName))  is wrong!!!!!!!!");
            return;
        }
        topTip.name = InFriend.FRoleID.ToString();
        if (commuTrans != null)
        {
            topTip.transform.parent = commuTrans;
        }
        topTip.transform.localScale = Vector3.one;
        topTip.transform.localPosition = Vector3.zero;
        UILabel label = topTip.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = InFriend.FRoleName;
        }
        topTip.SetActive(topTipState);
    }

    public void SetTopTipState(bool InState)
    {
        topTipState = InState;
        if (topTip != null)
        {
            topTip.SetActive(InState);
        }
    }

    void Update()
    {
        if (topTip == null || !topTipState)
        {
            return;
        }
        // 3 world units over the figure.
        PlaceOver(topTip, transform.position + new Vector3(0, 3f, 0));
    }

    void OnDestroy()
    {
        if (topTip != null)
        {
            Destroy(topTip);
        }
    }
}
