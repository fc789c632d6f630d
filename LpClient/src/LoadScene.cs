/*
 * Subscribes once in Start to the mouse listener's release event, and each release loads the scene
 * named by the configured scene asset.
 */
using UnityEngine;
using LpClient.CombatProto;
using LpClient.Utility.UnityDataClasses;

public class LoadScene : MonoBehaviour {

	public MouseUpListener MouseListener;
	public UnityScene scene;
	
	void Start () 
	{
		Debug.Log("load event subscribed");
		MouseListener.OnMouseReleased += Load;
	}
	
	public void Load()
	{
		Application.LoadLevel(scene.sceneName);
	}
}
