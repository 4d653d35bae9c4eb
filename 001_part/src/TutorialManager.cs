using UnityEngine;

/// <summary>
/// The beginner's guide. A tutorial is a task id walked step by step: the screens ask isTheTask
/// whether the player stands on a given step, move it on with NextTutorialStep and leave it with
/// DirectOuttutorial. The screens put up the steps' hands themselves (TaskGuid/&lt;GetCurrentHandId&gt;);
/// this keeps the last one in lastHand.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// One step of a task and the hand prefab (TaskGuid/&lt;handId&gt;) it shows, as set in the editor.
    /// </summary>
    [System.Serializable]
    public class Step
    {
        public int taskId;
        public int step;
        public int handId;
    }

    /// <summary>The hand prefab every screen also loads by name.</summary>
    public const int DefaultHandId = 14001;

    public static TutorialManager singleton;
    /// <summary>True only while a tutorial runs.</summary>
    public static bool isInTutorialMode = false;

    public Step[] steps;
    /// <summary>Where the hands that follow a scene object are put (the UI root).</summary>
    public Transform handRoot;

    public int currentTask;
    public int currentStep;
    /// <summary>The hand shown last; the screens set and clear it.</summary>
    public GameObject lastHand;
    /// <summary>The scene object the visit tutorial points at, until its dialog takes the hand.</summary>
    public GameObject focusObj;
    int focusWorkType;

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

    public static TutorialManager GetSingleton()
    {
        return singleton;
    }

    public bool isTheTask(int taskId, int step)
    {
        return isInTutorialMode && currentTask == taskId && currentStep == step;
    }

    public bool isTheTask(itemtype task, cookbook step)
    {
        return isTheTask((int)task, (int)step);
    }

    /// <summary>Decorate task 2001, step 4: drag a table from the shop onto the floor.</summary>
    public bool isBuyTableTask()
    {
        return isTheTask(2001, 4);
    }

    /// <summary>Floor task 2002, step 4: drag a floor tile from the shop.</summary>
    public bool isBuyDiBanTask()
    {
        return isTheTask(2002, 4);
    }

    /// <summary>Decorate task 2001, step 5: confirm the placed table.</summary>
    public bool isTask2001_5()
    {
        return isTheTask(2001, 5);
    }

    public int GetCurrentHandId()
    {
        Step s = FindStep(currentTask, currentStep);
        return s != null ? s.handId : DefaultHandId;
    }

    /// <summary>
    /// Moves to the next step; past the task's last step the tutorial ends. When the visit
    /// tutorial has a focused work object, the new step's hand goes to that work's dialog.
    /// </summary>
    public void NextTutorialStep()
    {
        if (!isInTutorialMode)
        {
            return;
        }
        currentStep++;
        if (FindStep(currentTask, currentStep) == null)
        {
            DirectOuttutorial();
            return;
        }
        if (focusObj != null)
        {
            GameObject hand = NewHand();
            if (hand == null)
            {
                return;
            }
            switch (focusWorkType)
            {
                case 1:
                    focusObj.GetComponent<WorkOfClean>().AddHand(hand);
                    break;
                case 2:
                    focusObj.GetComponent<WorkOfThief>().AddHand(hand);
                    break;
                case 3:
                    focusObj.GetComponent<WorkOfEmp>().AddHand(hand);
                    break;
                default:
                    Destroy(hand);
                    break;
            }
        }
    }

    /// <summary>
    /// Jumps to a step of the current task.
    /// </summary>
    public void GotoTutorial(int step)
    {
        currentStep = step;
    }

    /// <summary>
    /// Leaves the tutorial at once and takes its hand away.
    /// </summary>
    public void DirectOuttutorial()
    {
        isInTutorialMode = false;
        if (lastHand != null)
        {
            Destroy(lastHand);
        }
        lastHand = null;
        focusObj = null;
        focusWorkType = 0;
        currentTask = 0;
        currentStep = 0;
    }

    /// <summary>
    /// A visit chore (1 clean, 2 thief, 3 employee) was given: a hand follows the chore's object
    /// in the scene until it is clicked.
    /// </summary>
    public void VisiteFriend(GameObject work, int workType)
    {
        if (work == null)
        {
            return;
        }
        GameObject hand = NewHand();
        if (hand == null)
        {
            return;
        }
        hand.transform.parent = handRoot != null ? handRoot : transform;
        hand.transform.localScale = Vector3.one;
        HelpHandControll follow = hand.GetComponent<HelpHandControll>();
        if (follow == null)
        {
            follow = hand.AddComponent<HelpHandControll>();
        }
        follow.SetParent(work);
        GUIManager.singleton.UISkip(hand, false, false, false);
        lastHand = hand;
        focusObj = work;
        focusWorkType = workType;
    }

    /// <summary>
    /// A closed copy of the current step's hand with its own panel, ready for UISkip.
    /// </summary>
    GameObject NewHand()
    {
        GameObject hand = Instantiate(Resources.Load("TaskGuid/" + GetCurrentHandId())) as GameObject;
        if (hand == null)
        {
            Debuger.LogError("tutorial hand TaskGuid/" + GetCurrentHandId() + " not found");
            return null;
        }
        hand.name = "HandHelp";
        hand.SetActive(false);
        UIPanel panel = hand.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = hand.AddComponent<UIPanel>();
        }
        panel.depth = 0;
        return hand;
    }

    Step FindStep(int taskId, int step)
    {
        if (steps == null)
        {
            return null;
        }
        foreach (Step s in steps)
        {
            if (s != null && s.taskId == taskId && s.step == step)
            {
                return s;
            }
        }
        return null;
    }
}
