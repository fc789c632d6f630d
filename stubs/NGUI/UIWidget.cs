// Stand-in for NGUI's UIWidget: keeps colour, alpha, depth, size and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnDimensionsChanged();

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    public OnDimensionsChanged onChange;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>
    /// Width and height take any value in this stub, unlike NGUI, which raises them to minWidth and
    /// minHeight.
    /// </summary>
    public virtual int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public bool isVisible
    {
        // Only this widget's own alpha counts here, while NGUI's check also uses the alpha
        // inherited from parents and whether the panel clips the widget away.
        get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; }
    }

    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            for (int i = 0; i < 4; ++i)
                corners[i] = transform.TransformPoint(corners[i]);
            return corners;
        }
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h)
            return;
        mWidth = w;
        mHeight = h;
        if (onChange != null)
            onChange();
    }

    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 offset = pivotOffset;
        float fx = Mathf.Floor(x + 0.5f);
        float fy = Mathf.Floor(y + 0.5f);
        int w = Mathf.FloorToInt(width + 0.5f);
        int h = Mathf.FloorToInt(height + 0.5f);
        fx += offset.x * w;
        fy += offset.y * h;
        transform.localPosition = new Vector3(fx, fy, transform.localPosition.z);
        SetDimensions(w, h);
    }

    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] corners = localCorners;
        if (relativeParent != null)
        {
            for (int i = 0; i < 4; ++i)
                corners[i] = relativeParent.InverseTransformPoint(transform.TransformPoint(corners[i]));
        }
        Bounds b = new Bounds(corners[0], Vector3.zero);
        for (int i = 1; i < 4; ++i)
            b.Encapsulate(corners[i]);
        return b;
    }

    public virtual void SetDirty() { }
}

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
    public Material material;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
        ShadowAndOutline,
    }

    [SerializeField] protected string mText = "";
    public Effect effectStyle = Effect.None;
    public Vector2 effectDistance = Vector2.one;
    public int maxLineCount;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public bool multiLine
    {
        get { return maxLineCount != 1; }
        set { maxLineCount = value ? 0 : 1; }
    }

    public override string ToString()
    {
        return mText;
    }
}
