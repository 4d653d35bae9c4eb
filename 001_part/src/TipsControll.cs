using UnityEngine;
using System.Collections;

public class TipsControll : MonoBehaviour {
    private void OnEnable()
    {
        // Each enable starts a fresh timer, so the tip hides itself five seconds after every
        // showing.
        StartCoroutine(CloseTips());
    }

    private void OnClick()
    {
        // A click hides the tip before the timer runs out.
        gameObject.SetActive(false);
    }


    IEnumerator CloseTips()
    {
        yield return new WaitForSeconds(5);
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

}
