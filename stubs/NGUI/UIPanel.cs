// Stand-in for NGUI's UIPanel: the widgets under it share its alpha; nothing clips, so its region is the screen.
using UnityEngine;

public class UIPanel : UIRect
{
    float panelAlpha = 1f;

    public override float alpha
    {
        get { return panelAlpha; }
        set { panelAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(0f, 0f, Screen.width, Screen.height); }
    }

    public bool IsVisible(Vector3 worldPos)
    {
        return true;
    }
}
