using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The speech bubbles of the restaurant's people: an idle employee (A1_1), a waiter taking an
/// order (A2_2), a cook at work (A3_1 to A3_3). A bubble shows a line for the state over the
/// speaker for a moment (WordsBgControll); one bubble per speaker, and only in the restaurant
/// on screen.
/// </summary>
public class CommunicationManager : MonoBehaviour
{
    public delegate void ed();

    public enum PersonState
    {
        A1_1,
        A2_2,
        A3_1,
        A3_2,
        A3_3
    }

    /// <summary>The lines one state may say, as set in the editor.</summary>
    [System.Serializable]
    public class Words
    {
        public PersonState state;
        public string[] lines;
    }

    public static CommunicationManager singleton;
    /// <summary>Bubbles showing now and who says each; a bubble takes itself out when it goes.</summary>
    public static Dictionary<GameObject, GameObject> personWords = new Dictionary<GameObject, GameObject>();

    /// <summary>The bubble, with a WordsBgControll.</summary>
    public GameObject wordsBgPrefab;
    /// <summary>Where the bubbles are put (the UI root); this object when not set.</summary>
    public Transform bubbleRoot;
    public Words[] words;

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
    /// Shows one of the state's lines over speaker; whenDone runs when the bubble goes.
    /// </summary>
    public void Say(PersonState state, GameObject speaker, raltavioGameObjectRestaurant restaurant, ed whenDone = null)
    {
        if (speaker == null || wordsBgPrefab == null)
        {
            return;
        }
        if (restaurant != null && raltavioDrawGameObject.Singleton != null
            && raltavioDrawGameObject.Singleton.CurrentRestaurant != restaurant)
        {
            return;
        }
        if (personWords.ContainsValue(speaker))
        {
            return;
        }
        string line = PickLine(state);
        if (line == null)
        {
            return;
        }
        GameObject bubble = Instantiate(wordsBgPrefab) as GameObject;
        bubble.transform.parent = bubbleRoot != null ? bubbleRoot : transform;
        bubble.transform.localScale = Vector3.one;
        bubble.SetActive(true);
        personWords.Add(bubble, speaker);
        bubble.GetComponent<WordsBgControll>().Init(line, speaker, whenDone);
    }

    string PickLine(PersonState state)
    {
        if (words == null)
        {
            return null;
        }
        foreach (Words w in words)
        {
            if (w != null && w.state == state && w.lines != null && w.lines.Length > 0)
            {
                return w.lines[Random.Range(0, w.lines.Length)];
            }
        }
        return null;
    }
}
