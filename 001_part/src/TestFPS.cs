using UnityEngine;

/// <summary>
/// Frame-rate test that the GM console opens with the order "test". While it runs it counts
/// frames and shows the frames per second, measured over each half second, in a button at the
/// top left; pressing the button ends the test.
/// </summary>
public class TestFPS : MonoBehaviour
{
    public static TestFPS singleton;

    /// <summary>True while the test runs.</summary>
    public bool isTesting;

    /// <summary>The last measured frames per second.</summary>
    public float fps;

    /// <summary>Seconds between two measurements.</summary>
    public float updateInterval = 0.5f;

    private int frames;
    private float timeLeft;
    private float timeSum;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Starts the test, or ends it when it already runs.
    /// </summary>
    public void OpenTest()
    {
        isTesting = !isTesting;
        frames = 0;
        timeSum = 0f;
        timeLeft = updateInterval;
        fps = 0f;
    }

    void Update()
    {
        if (!isTesting)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        timeSum += Time.deltaTime;
        frames++;
        if (timeLeft <= 0f)
        {
            fps = timeSum > 0f ? frames / timeSum : 0f;
            frames = 0;
            timeSum = 0f;
            timeLeft = updateInterval;
        }
    }

    void OnGUI()
    {
        if (isTesting)
        {
            if (GUI.Button(new Rect(0, 0, 100, 30), "FPS:" + fps.ToString("F1")))
            {
                isTesting = false;
            }
        }
    }
}
