// Stand-in for NGUI's widgets (UIWidget, UI2DSprite, UILabel, UIFont, UIPanel, UIRoot, UIScrollView, UIDragScrollView, UIDrawCall): they keep their properties; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        Left,
        Center,
        BottomLeft,
        Bottom,
        BottomRight
    }

    Color _color = Color.white;
    Pivot _pivot = Pivot.Center;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public int depth { get; set; }
    public int width { get; set; }
    public int height { get; set; }

    public Pivot pivot
    {
        get { return _pivot; }
        set { _pivot = value; }
    }

    /// <summary>
    /// Does nothing here, while NGUI's widget rounds its position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    // The widget's rectangle in world coordinates, from its pivot and size (what a click hits).
    internal bool Contains(Vector3 world, Vector3 size)
    {
        Vector3 scale = transform.lossyScale;
        float w = size.x * scale.x, h = size.y * scale.y;
        Vector3 p = transform.position;
        float left = p.x - w / 2, bottom = p.y - h / 2;
        if (_pivot == Pivot.TopLeft || _pivot == Pivot.Left || _pivot == Pivot.BottomLeft)
            left = p.x;
        if (_pivot == Pivot.BottomRight)
            left = p.x - w;
        if (_pivot == Pivot.TopLeft || _pivot == Pivot.Top)
            bottom = p.y - h;
        if (_pivot == Pivot.BottomLeft || _pivot == Pivot.Bottom || _pivot == Pivot.BottomRight)
            bottom = p.y;
        return world.x >= left && world.x <= left + w && world.y >= bottom && world.y <= bottom + h;
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Filled
    }

    public enum FillDirection
    {
        Vertical
    }

    public enum Flip
    {
        Nothing,
        Vertically
    }

    public virtual Type type { get; set; }
    public float fillAmount { get; set; }
    public FillDirection fillDirection { get; set; }
    public Flip flip { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }
    public virtual Vector4 border { get; set; }

    /// <summary>
    /// Sets both sides to a fixed placeholder size, where NGUI takes width and height from the
    /// sprite's pixel rectangle.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (sprite2D != null)
            width = height = Sprite.PlaceholderSize;
    }
}

public class UIFont : Object
{
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8
    }

    public enum Overflow
    {
        ResizeFreely,
        ResizeHeight
    }

    public string text { get; set; }
    public NGUIText.Alignment alignment { get; set; }
    public Font trueTypeFont { get; set; }
    public UIFont bitmapFont { get; set; }
    public int fontSize { get; set; }
    public FontStyle fontStyle { get; set; }
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; }
    public Overflow overflowMethod { get; set; }
    public int spacingX { get; set; }
    public int spacingY { get; set; }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip
    }
}

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue
    {
        Automatic,
        StartAt
    }

    public RenderQueue renderQueue;
    public int startingRenderQueue = 3000;

    public int depth { get; set; }
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector4 baseClipRegion { get; set; }
    public Vector2 clipSoftness { get; set; }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 480;
    public int manualHeight = 800;

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical
    }

    public Movement movement = Movement.Vertical;
    Vector3 _origin;

    void Awake()
    {
        _origin = transform.localPosition;
    }

    /// <summary>
    /// Only goes back to the position saved in Awake, while NGUI recomputes the position from the
    /// content's bounds.
    /// </summary>
    public void ResetPosition()
    {
        transform.localPosition = _origin;
    }

    /// <summary>
    /// Empty here, while NGUI moves the content to the given drag amount.
    /// </summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
    }

    // A drag moves the view's content along its movement.
    internal void Drag(Vector3 delta)
    {
        if (movement == Movement.Horizontal)
            transform.localPosition += new Vector3(delta.x, 0, 0);
        else
            transform.localPosition += new Vector3(0, delta.y, 0);
    }
}

public class UIDragScrollView : MonoBehaviour
{
}
