// Stand-in for NGUI's UICamera: the UI event camera; no touch or mouse input ever arrives.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum EventType
    {
        World_3D,
        UI_3D,
        World_2D,
        UI_2D,
    }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject pressed;
        public GameObject current;
    }

    public static MouseOrTouch currentTouch;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static GameObject hoveredObject;

    public EventType eventType = EventType.UI_3D;
    // NGUI holds a LayerMask here; the stand-in keeps the mask's bits.
    public int eventReceiverMask = -1;
    public bool useMouse = true;
    public bool useTouch = true;

    public static bool isOverUI
    {
        get { return hoveredObject != null; }
    }

    public static Camera currentCamera
    {
        get { return mainCamera; }
    }

    public static Camera mainCamera
    {
        get
        {
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            {
                if (cam.GetComponent<UICamera>() != null)
                    return cam;
            }
            return null;
        }
    }
}
