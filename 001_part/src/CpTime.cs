using UnityEngine;

/// <summary>
/// Countdown on a recipe card's request slot while a help request waits for a friend: the label
/// "helping/time" shows the time left as HH:MM:SS, one second at a time, and stops at 00:00:00.
/// </summary>
public class CpTime : MonoBehaviour
{
    /// <summary>Seconds left.</summary>
    public float timeLeft;

    private UILabel label;
    private int shownSeconds = -1;

    /// <summary>
    /// Starts counting down from seconds (a value below 0 counts as 0).
    /// </summary>
    public void TimeStart(int seconds)
    {
        timeLeft = seconds > 0 ? seconds : 0;
        shownSeconds = -1;
        Show();
    }

    void Update()
    {
        if (timeLeft <= 0f)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft < 0f)
        {
            timeLeft = 0f;
        }
        Show();
    }

    private void Show()
    {
        int seconds = Mathf.CeilToInt(timeLeft);
        if (seconds == shownSeconds)
        {
            return;
        }
        shownSeconds = seconds;
        if (label == null)
        {
            Transform t = transform.Find("helping/time");
            label = t != null ? t.GetComponent<UILabel>() : null;
        }
        if (label != null)
        {
            label.text = Format(seconds);
        }
    }

    /// <summary>
    /// HH:MM:SS, e.g. 3725 seconds is 01:02:05.
    /// </summary>
    public static string Format(int seconds)
    {
        return (seconds / 3600).ToString().PadLeft(2, '0') + ":" + (seconds % 3600 / 60).ToString().PadLeft(2, '0') + ":" + (seconds % 60).ToString().PadLeft(2, '0');
    }
}
