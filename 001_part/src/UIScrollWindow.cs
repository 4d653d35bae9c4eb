using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ticker window that shows lines one after another, each for lineTime seconds, with an icon
/// when the line has one (the end-of-day summary: "the day is over", the customers served, the
/// money made ...). Lines given while others still show wait their turn; the window hides when the
/// last one is done.
/// </summary>
public class UIScrollWindow : MonoBehaviour
{
	public static UIScrollWindow Singleton;

	/// <summary>The ticker; the first child when not set.</summary>
	public GameObject window;
	public UILabel label;
	public UISprite icon;

	/// <summary>Seconds each line shows.</summary>
	public float lineTime = 2f;

	private Queue<string[]> lines = new Queue<string[]>();
	private bool showing;
	private float timeLeft;

	void Awake()
	{
		Singleton = this;
		if (window == null && transform.childCount > 0)
		{
			window = transform.GetChild(0).gameObject;
		}
	}

	/// <summary>
	/// Queues the first InCount lines of InTexts (a null or empty line is skipped), each with the
	/// sprite of the same index in InSprites (none when empty).
	/// </summary>
	public void ShowUIWindow(int InCount, string[] InTexts, string[] InSprites)
	{
		if (InTexts == null)
		{
			return;
		}
		for (int i = 0; i < InCount && i < InTexts.Length; i++)
		{
			if (string.IsNullOrEmpty(InTexts[i]))
			{
				continue;
			}
			string sprite = (InSprites != null && i < InSprites.Length) ? InSprites[i] : null;
			lines.Enqueue(new string[] { InTexts[i], sprite });
		}
		if (!showing)
		{
			ShowNext();
		}
	}

	void Update()
	{
		if (!showing)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f)
		{
			ShowNext();
		}
	}

	private void ShowNext()
	{
		if (lines.Count == 0)
		{
			showing = false;
			if (window != null)
			{
				window.SetActive(false);
			}
			return;
		}
		string[] line = lines.Dequeue();
		if (label != null)
		{
			label.text = line[0];
		}
		if (icon != null)
		{
			bool hasIcon = !string.IsNullOrEmpty(line[1]);
			icon.gameObject.SetActive(hasIcon);
			if (hasIcon)
			{
				icon.spriteName = line[1];
			}
		}
		if (window != null)
		{
			window.SetActive(true);
		}
		showing = true;
		timeLeft = lineTime;
	}
}
