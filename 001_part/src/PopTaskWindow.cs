/*
 * Clicking this object asks TaskManager to display the task.
 */
using UnityEngine;

public class PopTaskWindow : MonoBehaviour {

    void OnClick() {
        TaskManager.singleton.DisplayTask();
    }
}
