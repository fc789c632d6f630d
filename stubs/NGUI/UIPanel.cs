// Stand-in for NGUI's UIPanel and UIDrawCall: a panel keeps depth, alpha, clipping and render queue; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public string sortingLayerName;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        // Setting depth only stores the value here; NGUI's setter also re-sorts its list of panels
        // by depth when the value changes.
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>
    /// Without clipping, this stub always uses a screen-sized rectangle centred on the panel's
    /// transform, unlike NGUI, which takes those corners from the panel's anchor camera when it has
    /// one.
    /// </summary>
    public override Vector3[] worldCorners
    {
        get
        {
            float x0, y0, x1, y1;
            if (clipping != UIDrawCall.Clipping.None)
            {
                x0 = mClipOffset.x + mClipRange.x - 0.5f * mClipRange.z;
                y0 = mClipOffset.y + mClipRange.y - 0.5f * mClipRange.w;
                x1 = x0 + mClipRange.z;
                y1 = y0 + mClipRange.w;
            }
            else
            {
                x0 = -0.5f * Screen.width;
                y0 = -0.5f * Screen.height;
                x1 = -x0;
                y1 = -y0;
            }
            Transform t = transform;
            return new[]
            {
                t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f),
                t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f),
            };
        }
    }

    public Vector2 GetWindowSize()
    {
        if (clipping != UIDrawCall.Clipping.None)
            return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // Nothing scrolls out of view in the stand-in, so there is nothing to pull back within bounds.
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        return false;
    }
}
