// Stand-in for NGUI's UIWidget: a rectangle with a colour, a size and a pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    // The texture the widget shows (set through UIWidget as well as UITexture).
    public Texture mainTexture;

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
        BottomRight
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public bool isVisible
    {
        get { return isActiveAndEnabled && color.a > 0.001f; }
    }

    public void MarkAsChanged()
    {
    }

    // The widget's rectangle around its pivot, in its own space.
    public Bounds CalculateBounds()
    {
        int column = (int)pivot % 3, row = (int)pivot / 3;
        float left = -width * column * 0.5f;
        float top = height * row * 0.5f;
        return new Bounds(new Vector3(left + width * 0.5f, top - height * 0.5f, 0f), new Vector3(width, height, 0f));
    }
}
