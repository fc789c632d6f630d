// Stand-in for NGUI's UITable: lays its active children out in rows and columns by their widget bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public int columns;
    public Direction direction = Direction.Down;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    protected UIPanel mPanel;
    protected bool mInitDone;
    protected bool mReposition;

    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    protected virtual void Start()
    {
        Init();
        Reposition();
        enabled = false;
    }

    protected virtual void Init()
    {
        mInitDone = true;
        mPanel = GetComponentInParent<UIPanel>();
    }

    protected virtual void LateUpdate()
    {
        if (mReposition)
            Reposition();
        enabled = false;
    }

    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
            Init();
        mReposition = false;

        List<Transform> children = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform child = myTrans.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
                children.Add(child);
        }

        // Each cell moves x on by its own width and rows stack by their tallest cell; pivot,
        // cellAlignment and keepWithinPanel are ignored here, unlike NGUI, which sizes cells by
        // column width and row height and applies those settings.
        float x = 0f, y = 0f, rowHeight = 0f;
        int column = 0;
        foreach (Transform t in children)
        {
            UIWidget w = t.GetComponent<UIWidget>();
            Bounds b = w != null ? w.CalculateBounds(myTrans) : new Bounds(t.localPosition, Vector3.zero);
            Vector3 pos = t.localPosition;
            pos.x = x + padding.x + b.extents.x - (b.center.x - t.localPosition.x);
            float offsetY = b.center.y - t.localPosition.y;
            pos.y = direction == Direction.Down ? -y - padding.y - b.extents.y - offsetY : y + padding.y + b.extents.y - offsetY;
            t.localPosition = pos;
            x += b.size.x + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, b.size.y + padding.y * 2f);
            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y += rowHeight;
                rowHeight = 0f;
            }
        }

        if (onReposition != null)
            onReposition();
    }
}
