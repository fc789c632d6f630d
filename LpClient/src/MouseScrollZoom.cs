/*
 * Sets a custom cursor at startup, then uses the scroll wheel to zoom an orthographic camera by
 * one size unit per scrolling frame. The zoom moves toward the world point under the mouse and is
 * clamped to the configured size range.
 */
using UnityEngine;
public class MouseScrollZoom : MonoBehaviour
{
    Camera camera;

    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public int orthographicSizeMin = 1;
    public int orthographicSizeMax = 6;
    public Vector2 hotSpot = Vector2.zero;

    void Start()
    {
        camera = Camera.main;
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    void Update()
    {
        // A positive scroll zooms in, because the size drops by 1; a negative scroll zooms out.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), 1);
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), -1);
        }
    }

    void ZoomOrthoCamera(Vector3 zoomTowards, float amount)
    {
        // Example: at size 6, scrolling up (amount 1) gives clampedSize 5. At size 1, the clamp
        // keeps 1, so amount becomes 0 and nothing moves.
        float clampedSize = Mathf.Clamp(camera.orthographicSize - amount, orthographicSizeMin, orthographicSizeMax);
        amount = camera.orthographicSize - clampedSize;
        // Moving this object amount/size of the way toward the cursor point keeps that point at
        // the same screen spot when the object is the main camera. Going from size 6 to 5, the
        // move is one sixth.
        float multiplier = (1.0f / camera.orthographicSize * amount);

        var direction = zoomTowards - transform.position;
        transform.position += direction * multiplier;
        camera.orthographicSize -= amount;
        // The amount was already limited so the size stays within range.
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize, orthographicSizeMin, orthographicSizeMax);
    }
}
