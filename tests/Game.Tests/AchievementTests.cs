using UnityEngine;
using Xunit;
using static Scene;

public class AchievementTests
{
    [Fact]
    public void AchievementsFollowThePushesAndTheDailyTasksFillTheAwardBar()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Steps(1);

        // Achievements: the list push, then one new achievement (shown in the open list) and progress on another.
        GameWorld.Server.Push("onAchieveList", GameWorld.Json("{\"list\": [[10001, 1001, 1, 7, 1, 1], [10001, 1002, 1, 7, 0, 2]]}"));
        GameWorld.Server.Push("onAchieveOne", GameWorld.Json("{\"info\": [10001, 1003, 1, 6, 0, 1]}"));
        GameWorld.Server.Push("onAchieveOne", GameWorld.Json("{\"info\": [10001, 1002, 1, 7, 0, 3]}"));
        GameWorld.Steps(1);
        Assert.Equal(1, AchievementManager.taskDir[1001].state);
        Assert.Equal(3, AchievementManager.taskDir[1002].currentNum);
        Transform row = s.achievements.transform.Find("1003");
        Assert.Equal("宴会达人", Text(row, "Name"));
        Assert.Equal("1/3", Text(row, "Num"));
        GameObject list = s.achievements.transform.parent.gameObject;   // reopened, it lists every one with its progress
        list.SetActive(false);
        list.SetActive(true);
        Assert.Equal("1/1", Text(s.achievements.transform.Find("1001"), "Num"));
        Assert.Equal("3/5", Text(s.achievements.transform.Find("1002"), "Num"));

        // The task window: one row per daily task, one award point per tier.
        GameWorld.Click(s.taskButton);
        GameWorld.Steps(1);
        Assert.True(s.taskWindow.activeSelf);
        Assert.Equal(new[] { "1", "2", "3", "4" }, Names(s.tasks.transform));
        Transform develop = s.tasks.transform.Find("1");
        Assert.Equal("研发菜谱", Text(develop, "name"));
        Assert.Equal("0/2", Text(develop, "blv"));
        Assert.Equal("10/20", Text(develop, "active"));
        Assert.Equal("5", Text(develop, "ok/Label"));
        Assert.Equal("1500金币", Text(s.points[1].transform.parent, "prize"));
        Assert.Equal("20", Text(s.points[0], "Label"));

        // Hovering over a task tells what it asks.
        UICamera.Notify(develop.Find("name").gameObject, "OnHover", true);
        Assert.True(s.hover.activeSelf);
        Assert.Equal("在菜谱书里研发一道新菜", Text(s.hover, "Label"));
        UICamera.Notify(develop.Find("name").gameObject, "OnHover", false);
        Assert.False(s.hover.activeSelf);

        // Too early to take the first award: nothing happens.
        GameWorld.Click(s.points[0]);
        Assert.Equal("20", Text(s.points[0], "Label"));

        // Finishing the task at once reaches the first tier (20 of 100, a quarter of the bar).
        GameWorld.Click(develop.Find("ok").gameObject);
        GameWorld.Steps(1);
        Assert.Null(s.tasks.transform.Find("1"));
        Assert.Equal("领取", Text(s.points[0], "Label"));
        Assert.Equal(0.25f, s.bar.value, 3);

        // Taken once; a second time the player is told so.
        GameWorld.Click(s.points[0]);
        Assert.Equal("已领取", Text(s.points[0], "Label"));
        GameWorld.Click(s.points[0]);
        Assert.Equal("已经领取了，别领了", Text(s.dialog, "Label"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The UI scene's objects: UISystem with the panel manager and the message box; the achievement list (grid and
    /// row prefab); the task button (PopTaskWindow) and the task manager; the task window ActivityAward with its
    /// bar (Background), its anchor, four award points "0".."3" (each a "prize" label and a button with a Label,
    /// whose click calls OnClickAward with it), the task grid (AcitvityAward) and Down/HoverWords; the task row
    /// prefab, whose "name" label shows the task's text on hover.
    /// </summary>
    class Screens
    {
        public GameObject achievements, taskButton, taskWindow, tasks, hover, dialog;
        public GameObject[] points = new GameObject[4];
        public UISlider bar;

        public Screens()
        {
            GameObject ui = GameObject.Find("UISystem");
            GUIManager gui = Panels(ui);
            dialog = Boxes(ui);

            GameObject row = new GameObject("AchieveItem");
            Engine.SetResource("UI/Achievement/Item", row);
            Label(row, "Name");
            Label(row, "Num");
            AchievementManager list = Child(ui, "Achievement").AddComponent<AchievementManager>();
            achievements = Child(list.gameObject, "Grid");
            list.grid = achievements.AddComponent<UIGrid>();
            list.itemPrefab = row;

            GameObject item = new GameObject("item");
            Engine.SetResource("UI/ActivityAward/item", item);
            foreach (string label in new[] { "name", "blv", "active" })
            {
                Label(item, label);
            }
            GameObject ok = Child(item, "ok");
            ok.AddComponent<UIButton>();
            Label(ok, "Label");
            item.transform.Find("name").gameObject.AddComponent<AwardOnHover>();

            taskWindow = Child(ui, "ActivityAward", false);
            TaskManager manager = ui.AddComponent<TaskManager>();
            manager.taskWindow = taskWindow;
            taskButton = Child(gui.MainUIGo, "Task");
            taskButton.AddComponent<PopTaskWindow>();
            hover = Child(taskWindow, "Down/HoverWords", false);
            Label(hover, "Label");
            bar = Child(taskWindow, "Bar").AddComponent<UISlider>();
            Child(bar.gameObject, "Background").AddComponent<UISprite>().width = 400;
            GameObject achor = Child(taskWindow, "Achor");
            GameObject scroll = Child(taskWindow, "Scroll");
            tasks = Child(scroll, "Grid");
            tasks.AddComponent<UIGrid>();
            AcitvityAward award = tasks.AddComponent<AcitvityAward>();
            award.progressBar = bar;
            award.Achor = achor.transform;
            award.ActivityAward = taskWindow.transform;
            award.btns = points;
            for (int i = 0; i < points.Length; i++)
            {
                GameObject point = Child(taskWindow, i.ToString());
                point.transform.localPosition = new Vector3(100 * (i + 1), 0, 0);
                Label(point, "prize");
                points[i] = Child(point, "Button");
                Label(points[i], "Label");
                Button(points[i], award, "OnClickAward");
            }
        }
    }
}
