using UnityEngine;
using Xunit;

public class TutorialTests
{
    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>The two cameras every UI follower maps through, the panel manager and the main UI.</summary>
    static GameObject Cameras()
    {
        GameObject main = Make("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        GameObject ui = Make("UICamera");
        ui.tag = "UICamera";
        ui.AddComponent<Camera>();
        GameObject mainUI = Make("MainUI");
        Make("GUIManager").AddComponent<GUIManager>().MainUIGo = mainUI;
        return mainUI;
    }

    [Fact]
    public void HandsPanelsBubblesAndTipsFollowTheirObjectsAndGo()
    {
        GameWorld.Start();
        Engine.Errors.Clear();
        Cameras();
        // The guide's hand prefab: a sprite with a ForHand over the UI, and its finger.
        GameObject handPrefab = new GameObject("Hand");
        GameObject finger = Make("Finger", handPrefab.transform);
        Engine.SetResource("TaskGuid/" + TutorialManager.DefaultHandId, handPrefab);
        handPrefab.AddComponent<SpriteRenderer>().sortingOrder = 5;
        finger.AddComponent<SpriteRenderer>().sortingOrder = 6;
        handPrefab.AddComponent<ForHand>();
        TutorialManager tutorial = Make("TutorialManager").AddComponent<TutorialManager>();

        // The visit tutorial points at a chore in the friend's restaurant (as VisitPlayer asks it): the hand follows it.
        GameObject chore = Make("Work_Thief");
        chore.transform.position = new Vector3(40, 20, 0);
        tutorial.VisiteFriend(chore, 2);
        GameWorld.Steps(1);
        GameObject hand = tutorial.lastHand;
        Assert.True(hand.activeSelf);
        Assert.Equal(new Vector3(40, 20, 0), hand.transform.position);
        chore.transform.position = new Vector3(60, 25, 0);
        GameWorld.Steps(1);
        Assert.Equal(new Vector3(60, 25, 0), hand.transform.position);
        // A panel opened over it hides its sprites, which come back when the panel closes.
        GameObject panel = Make("Mail");
        panel.AddComponent<UIPanel>().depth = 1;
        panel.SetActive(false);
        GUIManager.singleton.UISkip(panel);
        GameWorld.Steps(1);
        Assert.False(hand.GetComponent<SpriteRenderer>().enabled);
        Assert.False(hand.transform.Find("Finger").GetComponent<SpriteRenderer>().enabled);
        GUIManager.singleton.UISkip(panel);
        GameWorld.Steps(1);
        Assert.True(hand.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(6, hand.transform.Find("Finger").GetComponent<SpriteRenderer>().sortingOrder);

        // A tap on a guest opens its information panel over it; the panel goes when the guest goes.
        GameObject info = Make("ClientsInformation");
        info.AddComponent<InformationControll>();
        info.SetActive(false);
        Make("InformationManager").AddComponent<InformationManager>().clientsInformation = info;
        Make("Input").AddComponent<ProcessInput>();
        GameObject guest = Make("Customer");
        guest.tag = "Clients";
        guest.transform.position = new Vector3(300, 200, 0);
        guest.AddComponent<BoxCollider2D>().size = new Vector2(20, 40);
        Input.SetMousePosition(new Vector3(305, 210, 0));
        Input.PressMouseButton(0);
        GameWorld.Steps(1);
        Input.ReleaseMouseButton(0);
        GameWorld.Steps(2);
        Assert.True(info.activeSelf);
        Assert.Equal(new Vector3(300, 202, 0), info.transform.position);
        Object.Destroy(guest);
        GameWorld.Steps(2);
        Assert.False(info.activeSelf);

        // A waiter's speech bubble rides over him for a moment, then goes.
        GameObject bubble = Make("WordsBg");
        bubble.SetActive(false);
        WordsBgControll words = bubble.AddComponent<WordsBgControll>();
        words.label = Make("Label", bubble.transform).AddComponent<UILabel>();
        words.sprite = Make("Bg", bubble.transform).AddComponent<UISprite>();
        CommunicationManager talk = Make("CommunicationManager").AddComponent<CommunicationManager>();
        talk.wordsBgPrefab = bubble;
        talk.words = new[] { new CommunicationManager.Words { state = CommunicationManager.PersonState.A2_2, lines = new[] { "您要点什么？" } } };
        GameObject waiter = Make("Waiter");
        waiter.transform.position = new Vector3(10, 0, 0);
        talk.Say(CommunicationManager.PersonState.A2_2, waiter, null);
        GameWorld.Steps(1);
        WordsBgControll said = talk.transform.GetChild(0).GetComponent<WordsBgControll>();
        Assert.Equal("您要点什么？", said.label.text);
        Assert.Equal(new Vector3(10, 3.5f, 0), said.transform.position);
        GameWorld.Steps(16);
        Assert.True(said == null);
        Assert.Empty(CommunicationManager.personWords);

        // Tips close themselves (a tip after 5 s or on a click, a wrong-input tip after 2 s).
        GameObject tip = Make("Tip");
        tip.AddComponent<TipsControll>();
        GameObject wrong = Make("WrongTip");
        wrong.AddComponent<HideWrongTip>();
        GameWorld.Steps(21);
        Assert.False(wrong.activeSelf);
        Assert.True(tip.activeSelf);
        GameWorld.Steps(30);
        Assert.False(tip.activeSelf);
        tip.SetActive(true);
        GameWorld.Click(tip);
        Assert.False(tip.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheOperateScreensButtonsOpenAndCloseItThroughUISkip()
    {
        Engine.Reset();
        GameObject mainUI = Cameras();
        GameObject operation = Make("Operation");
        operation.SetActive(false);
        OperateManager operate = operation.AddComponent<OperateManager>();
        operation.AddComponent<UIPanel>();
        GameObject tabs = Make("Tabs", operation.transform);
        UIToggle[] toggles = new UIToggle[3];
        for (int i = 0; i < 3; i++)
        {
            toggles[i] = Make("Tab" + i, tabs.transform).AddComponent<UIToggle>();
        }
        GameObject open = Make("OperateButton", mainUI.transform);
        open.AddComponent<UIButton>().onClick.Add(new EventDelegate(operate, "OpenOperateUI"));
        GameObject close = Make("Close", operation.transform);
        close.AddComponent<UIButton>().onClick.Add(new EventDelegate(operate, "CloseOperateUI"));
        GameWorld.Steps(1);

        GameWorld.Click(open);
        GameWorld.Steps(1);
        Assert.True(operation.activeSelf);
        Assert.False(mainUI.activeSelf);
        Assert.True(toggles[0].value);
        toggles[2].value = true;
        toggles[0].value = false;

        GameWorld.Click(close);
        GameWorld.Steps(1);
        Assert.False(operation.activeSelf);
        Assert.True(mainUI.activeSelf);
        Assert.True(toggles[0].value);
        Assert.False(toggles[2].value);
        Assert.Empty(Engine.Errors);
    }
}
