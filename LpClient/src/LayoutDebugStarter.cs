/*
 * On awake, hides the layout editor object and shows the attack debug object.
 */
using UnityEngine;
using LpClient.Utility;

public class LayoutDebugStarter : MonoBehaviour {

	public GameObject LayoutEditor;
	public GameObject AttackDebug;
	void Awake () 
    {
        this.LayoutEditor.SetState(false);
        this.AttackDebug.SetState(true);
	}
}
