// Stand-in for TouchKit (gesture recognizers over Unity touches): recognizers are kept in a list, but no
// touch input ever arrives, so none of them fires on its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
    static TouchKit _instance;

    readonly List<TKAbstractGestureRecognizer> _gestureRecognizers = new List<TKAbstractGestureRecognizer>();

    public static TouchKit instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TouchKit>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("TouchKit");
                    _instance = go.AddComponent<TouchKit>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (!instance._gestureRecognizers.Contains(recognizer))
            instance._gestureRecognizers.Add(recognizer);
    }

    public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (_instance != null)
            _instance._gestureRecognizers.Remove(recognizer);
    }
}

public class TKTouch
{
    public readonly int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public TouchPhase phase = TouchPhase.Ended;

    public TKTouch(int fingerId)
    {
        this.fingerId = fingerId;
    }
}

public struct TKRect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

/// <summary>
/// TouchKit's recognizers also carry a recognition state and the touchesBegan, touchesMoved and
/// touchesEnded hooks that drive it; this base has neither, so only the public fields and
/// touchLocation remain.
/// </summary>
public abstract class TKAbstractGestureRecognizer
{
    public bool enabled = true;
    public TKRect? boundaryFrame;
    protected List<TKTouch> _trackingTouches = new List<TKTouch>();

    public Vector2 touchLocation()
    {
        if (_trackingTouches.Count == 0)
            return Vector2.zero;
        Vector2 sum = Vector2.zero;
        foreach (TKTouch touch in _trackingTouches)
            sum += touch.position;
        return sum / _trackingTouches.Count;
    }
}

public class TKPinchRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKPinchRecognizer> gestureRecognizedEvent;
    public event Action<TKPinchRecognizer> gestureCompleteEvent;
    public float deltaScale;
}

public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKLongPressRecognizer> gestureRecognizedEvent;
    public event Action<TKLongPressRecognizer> gestureCompleteEvent;
}

public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
    public TKSwipeDirection completedSwipeDirection;
    public Vector2 startPoint;
}

public class TKAnyTouchRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKAnyTouchRecognizer> onEnteredEvent;
    public event Action<TKAnyTouchRecognizer> onExitedEvent;

    public TKAnyTouchRecognizer(TKRect frame)
    {
        boundaryFrame = frame;
    }
}
