// Stand-in for NGUI's UIScrollView and UIDragScrollView: no dragging arrives; positions reset to the panel's origin.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
                mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public void ResetPosition()
    {
        if (panel != null)
            panel.clipOffset = Vector2.zero;
    }

    public void UpdatePosition() { }

    public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
