/*
 * On Start, finds the object tagged PlanetSelectionIndicator and takes its
 * PlanetSelectionMovement. On each click, it passes this object's local position to that movement
 * as the new target.
 */
using UnityEngine;

public class MovePointer : MonoBehaviour {

	private PlanetSelectionMovement _selection;

	// Use this for initialization
	void Start ()
	{
		GameObject SelectionIndicator = GameObject.FindGameObjectWithTag("PlanetSelectionIndicator");
		_selection = SelectionIndicator.GetComponent<PlanetSelectionMovement>();
	}
	
	void OnClick ()
	{
		// Clicks do nothing when the indicator has no PlanetSelectionMovement.
		if(_selection != null)
		{
			_selection.ChangeTargetPosition(transform.localPosition);
		}
	}
}
