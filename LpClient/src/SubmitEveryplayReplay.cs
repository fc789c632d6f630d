/*
 * Share action for a session replay that only logs that sharing began.
 */
using UnityEngine;

public class SubmitEveryplayReplay : MonoBehaviour {

    public void shareSessionReplay() {
        UnityEngine.Debug.Log("Everyplay share initiated");
    }
}
