using UnityEngine;

/// <summary>
/// Moves the planet selection indicator toward the position last picked by a MovePointer.
/// </summary>
public class PlanetSelectionMovement : MonoBehaviour {

	public float Speed = 10f;

	private Vector3 _targetPosition;

	void Awake ()
	{
		_targetPosition = transform.localPosition;
	}

	public void ChangeTargetPosition (Vector3 targetPosition)
	{
		_targetPosition = targetPosition;
	}

	void Update ()
	{
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, _targetPosition, Speed * Time.deltaTime);
	}
}
