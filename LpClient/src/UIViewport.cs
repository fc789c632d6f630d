using UnityEngine;

/// <summary>
/// The UIViewport works together with the UICamera to allow for con-current rendering of multiple viewports.
/// The UIViewport and its cameras sit on the same layers as the UICamera and its widgets, and render first,
/// so they become a background of sorts (note that this happens even if the widgets are on a different
/// layer: meaning if you want to have 3D in the background, put it on a layer other than the one used by UI).
/// Each UIViewport camera will be cloned based on the UICamera and optionally the sourceCamera. Each viewport
/// can have its own tweens and components, and will render on top of lower priority viewports. Since parenthood
/// doesn't play any role, viewport rectangles are specified in screen coordinates, but get converted to relative
/// screen coordinates based on the UICamera. The viewport's camera's orthographic size is also relative to
/// transform.localScale of the UICamera, so if you're not using any tweaks, it should be a value relative
/// to half of Screen.height.
/// 
/// NOTE: This script comes at a price -- rendering the 3D in two passes means your geometry will be processed
/// twice by the GPU. For best results, keep the viewports small and try not to flip between them too often.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source (usually game scene) camera. If left empty, it will use Camera.main instead.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left corner of the viewport area.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right corner of the viewport area.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Full size for the orthographic camera.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Cache the camera and do the initial set up.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera rectangle on LateUpdate.
	/// </summary>

	void LateUpdate ()
	{
		// Without both corners, the camera keeps its last rect and its enabled state.
		if (topLeft != null && bottomRight != null)
		{
			// Only topLeft's active state decides visibility.
			if (topLeft.gameObject.activeInHierarchy)
			{
				// Screen space coordinates of the viewport corners
				Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				// Screen y grows upward, so topLeft has the larger y. On a 1000-pixel-high screen,
				// corners at y 800 and 300 give rect y 0.3 and height 0.5.
				Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Convert the coordinates to [0, 1] range
				Rect rect = new Rect(
					v0.x / Screen.width,
					v1.y / Screen.height,
					(v1.x - v0.x) / Screen.width,
					(v0.y - v1.y) / Screen.height);

				// Ortho size follows the rect height, keeping world scale equal to a full-screen
				// view: fullSize 1 with height 0.5 gives 0.5.
				float size = fullSize * rect.height;

				// Update the position
				if (rect != mCam.rect) mCam.rect = rect;

				// Update the orthographic camera's viewport size
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;

				// Ensure that the camera is enabled
				mCam.enabled = true;
			}
			else
			{
				// Disable the camera if the viewport is not intended to be visible
				mCam.enabled = false;
			}
		}
	}
}
