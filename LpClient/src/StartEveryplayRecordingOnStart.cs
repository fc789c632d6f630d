/*
 * Everyplay recording hooks that only write log messages. OnReadyForRecording logs the enabled
 * flag and, when it is true, logs an extra recording-started message.
 */
using UnityEngine;

public class StartEveryplayRecordingOnStart : MonoBehaviour {

	void Awake(){
	}

	void Start () {
        UnityEngine.Debug.Log("Everyplay Start() called");
	}

    public void OnReadyForRecording(bool enabled)
    {
        UnityEngine.Debug.Log("OnReadyForRecording is enabled: " + enabled);
        if (enabled)
        {
            UnityEngine.Debug.Log("Everyplay started recording...");
        }
    }

    public void WasClosedDelegate()
    {
        UnityEngine.Debug.Log("Started recording after closing the Everyplay UI");
    }
	
	void OnDestroy () {
	}
}
