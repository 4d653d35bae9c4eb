/*
 * Checks UI pieces that follow world objects or close themselves, using a scene built by hand.
 * Cameras adds the cameras, the panel manager and the main UI. Each test then adds the components
 * under test, advances frames with GameWorld.Steps and checks positions, visibility and sprite
 * state. The first test runs one chain of cases on shared objects: the guide hand, a panel hiding
 * it, a guest's information panel, a speech bubble and two self-closing tips. The second opens and
 * closes the operate screen with its buttons. Both tests end by checking that the engine logged no
 * errors.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class TutorialTests
{
    /// <summary>The two cameras every UI follower maps through (the scene's main camera where there is one), the
    /// panel manager and the main UI.</summary>
    static GameObject Cameras()
    {
        // A main camera is made only when none exists, so a scene from Scene.Start keeps its own
        // camera. After Engine.Reset, both cameras are made here.
        if (GameObject.Find("Main Camera") == null)
        {
            NewCamera("Main Camera", "MainCamera");
        }
        NewCamera("UICamera", "UICamera");
        // The main UI GameObject is returned so tests can hang buttons on it and check that it
        // hides when a screen opens.
        return Panels(new GameObject("GUIManager"), new GameObject("MainUI")).MainUIGo;
    }

    [Fact]
    public void HandsPanelsBubblesAndTipsFollowTheirObjectsAndGo()
    {
        Scene.Start();
        Cameras();
        // The guide's hand prefab: a sprite with a ForHand over the UI, and its finger.
        GameObject handPrefab = new GameObject("Hand");
        GameObject finger = Child(handPrefab, "Finger");
        Engine.SetResource("TaskGuid/" + TutorialManager.DefaultHandId, handPrefab);
        handPrefab.AddComponent<SpriteRenderer>().sortingOrder = 5;
        finger.AddComponent<SpriteRenderer>().sortingOrder = 6;
        handPrefab.AddComponent<ForHand>();
        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();

        // The visit tutorial points at a chore in the friend's restaurant (as VisitPlayer asks it): the hand follows it.
        GameObject chore = new GameObject("Work_Thief");
        chore.transform.position = new Vector3(40, 20, 0);
        // The chore is passed as a GameObject and the hand is read back from lastHand, so the test
        // checks the hand's position directly.
        tutorial.VisiteFriend(chore, 2);
        GameWorld.Steps(1);
        GameObject hand = tutorial.lastHand;
        Assert.True(hand.activeSelf);
        // The hand sits exactly on the chore's world position, and moving the chore moves the hand
        // by the next frame.
        Assert.Equal(new Vector3(40, 20, 0), hand.transform.position);
        chore.transform.position = new Vector3(60, 25, 0);
        GameWorld.Steps(1);
        Assert.Equal(new Vector3(60, 25, 0), hand.transform.position);
        // A panel opened over it hides its sprites, which come back when the panel closes.
        GameObject panel = new GameObject("Mail");
        panel.AddComponent<UIPanel>().depth = 1;
        // The panel starts inactive, so the first UISkip shows it and the second, at 519, hides it
        // again.
        panel.SetActive(false);
        GUIManager.singleton.UISkip(panel);
        GameWorld.Steps(1);
        Assert.False(hand.GetComponent<SpriteRenderer>().enabled);
        Assert.False(hand.transform.Find("Finger").GetComponent<SpriteRenderer>().enabled);
        GUIManager.singleton.UISkip(panel);
        GameWorld.Steps(1);
        Assert.True(hand.GetComponent<SpriteRenderer>().enabled);
        // Besides being enabled again, the finger must keep its sorting order of 6 rather than
        // come back with a changed one.
        Assert.Equal(6, hand.transform.Find("Finger").GetComponent<SpriteRenderer>().sortingOrder);

        // A tap on a guest opens its information panel over it; the panel goes when the guest goes.
        GameObject info = new GameObject("ClientsInformation");
        info.AddComponent<InformationControll>();
        info.SetActive(false);
        new GameObject("InformationManager").AddComponent<InformationManager>().clientsInformation = info;
        new GameObject("Input").AddComponent<ProcessInput>();
        GameObject guest = new GameObject("Customer");
        guest.tag = "Clients";
        guest.transform.position = new Vector3(300, 200, 0);
        guest.AddComponent<BoxCollider2D>().size = new Vector2(20, 40);
        // The guest's 20×40 box is centred on (300, 200), covering x 290–310 and y 180–220, so
        // (305, 210) lands inside it.
        Input.SetMousePosition(new Vector3(305, 210, 0));
        Input.PressMouseButton(0);
        GameWorld.Steps(1);
        Input.ReleaseMouseButton(0);
        GameWorld.Steps(2);
        Assert.True(info.activeSelf);
        // The information panel is placed on the guest, raised by 2 on y: (300, 200) becomes (300,
        // 202).
        Assert.Equal(new Vector3(300, 202, 0), info.transform.position);
        Object.Destroy(guest);
        GameWorld.Steps(2);
        Assert.False(info.activeSelf);

        // A waiter's speech bubble rides over him for a moment, then goes.
        GameObject bubble = new GameObject("WordsBg");
        bubble.SetActive(false);
        WordsBgControll words = bubble.AddComponent<WordsBgControll>();
        words.label = Label(bubble, "Label");
        words.sprite = Child(bubble, "Bg").AddComponent<UISprite>();
        CommunicationManager talk = new GameObject("CommunicationManager").AddComponent<CommunicationManager>();
        talk.wordsBgPrefab = bubble;
        // A single line for state A2_2 makes the bubble's text certain.
        talk.words = new[] { new CommunicationManager.Words { state = CommunicationManager.PersonState.A2_2, lines = new[] { "您要点什么？" } } };
        GameObject waiter = new GameObject("Waiter");
        waiter.transform.position = new Vector3(10, 0, 0);
        talk.Say(CommunicationManager.PersonState.A2_2, waiter, null);
        GameWorld.Steps(1);
        WordsBgControll said = talk.transform.GetChild(0).GetComponent<WordsBgControll>();
        Assert.Equal("您要点什么？", said.label.text);
        // The bubble rides 3.5 units above the waiter: (10, 0) becomes (10, 3.5).
        Assert.Equal(new Vector3(10, 3.5f, 0), said.transform.position);
        GameWorld.Steps(16);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect, so the bubble's removal is checked this way.
        Assert.True(said == null);
        Assert.Empty(CommunicationManager.personWords);

        // Tips close themselves (a tip after 5 s or on a click, a wrong-input tip after 2 s).
        GameObject tip = new GameObject("Tip");
        tip.AddComponent<TipsControll>();
        GameObject wrong = new GameObject("WrongTip");
        wrong.AddComponent<HideWrongTip>();
        // Twenty-one steps pass the wrong-input tip's 2 s but not the tip's 5 s. The 30 more steps
        // at 573 pass that too.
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
        // Engine.Reset is used instead of Scene.Start, so no scene is loaded and Cameras creates
        // both cameras.
        Engine.Reset();
        GameObject mainUI = Cameras();
        GameObject operation = new GameObject("Operation");
        operation.SetActive(false);
        OperateManager operate = operation.AddComponent<OperateManager>();
        operation.AddComponent<UIPanel>();
        GameObject tabs = Child(operation, "Tabs");
        UIToggle[] toggles = new UIToggle[3];
        for (int i = 0; i < 3; i++)
        {
            toggles[i] = Child(tabs, "Tab" + i).AddComponent<UIToggle>();
        }
        GameObject open = Child(mainUI, "OperateButton");
        Button(open, operate, "OpenOperateUI");
        GameObject close = Child(operation, "Close");
        Button(close, operate, "CloseOperateUI");
        GameWorld.Steps(1);

        GameWorld.Click(open);
        GameWorld.Steps(1);
        Assert.True(operation.activeSelf);
        Assert.False(mainUI.activeSelf);
        Assert.True(toggles[0].value);
        // The third tab is selected before closing so the test can check that closing returns the
        // selection to the first tab.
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
