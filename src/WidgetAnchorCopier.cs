/// <summary>
/// Copies widget anchor settings from another widget or from a captured snapshot; the sides mask
/// picks edges, 1 left, 2 right, 4 bottom and 8 top, e.g. 5 copies left and bottom. The pivot is
/// always copied, and anchors are then reset and updated so the widget recomputes its layout.
/// </summary>
static class WidgetAnchorCopier
{
    public static void CopyAnchors(UIWidget source, UIWidget destination, int sides)
    {
        destination.pivot = source.pivot;
        if ((sides & 1) != 0)
            CopyAnchorPoint(source.leftAnchor, destination.leftAnchor);
        if ((sides & 2) != 0)
            CopyAnchorPoint(source.rightAnchor, destination.rightAnchor);
        if ((sides & 4) != 0)
            CopyAnchorPoint(source.bottomAnchor, destination.bottomAnchor);
        if ((sides & 8) != 0)
            CopyAnchorPoint(source.topAnchor, destination.topAnchor);
        destination.ResetAnchors();
        destination.UpdateAnchors();
    }

    public static void CopyAnchors(AnchorSnapshot source, UIWidget destination, int sides)
    {
        destination.pivot = source.Pivot;
        if ((sides & 1) != 0)
            CopyAnchorPoint(source.Left, destination.leftAnchor);
        if ((sides & 2) != 0)
            CopyAnchorPoint(source.Right, destination.rightAnchor);
        if ((sides & 4) != 0)
            CopyAnchorPoint(source.Bottom, destination.bottomAnchor);
        if ((sides & 8) != 0)
            CopyAnchorPoint(source.Top, destination.topAnchor);
        destination.ResetAnchors();
        destination.UpdateAnchors();
    }

    public static AnchorSnapshot CaptureAnchors(UIWidget widget)
    {
        AnchorSnapshot snapshot = new AnchorSnapshot();
        snapshot.Pivot = widget.pivot;
        // Each point is cloned, so later changes to the widget's anchors leave the snapshot as it
        // was.
        snapshot.Left = CloneAnchorPoint(widget.leftAnchor);
        snapshot.Right = CloneAnchorPoint(widget.rightAnchor);
        snapshot.Top = CloneAnchorPoint(widget.topAnchor);
        snapshot.Bottom = CloneAnchorPoint(widget.bottomAnchor);
        return snapshot;
    }

    static UIRect.AnchorPoint CloneAnchorPoint(UIRect.AnchorPoint anchor)
    {
        // Only the point object is new; the target reference is shared with the original.
        return new UIRect.AnchorPoint { target = anchor.target, absolute = anchor.absolute, relative = anchor.relative };
    }

    static void CopyAnchorPoint(UIRect.AnchorPoint source, UIRect.AnchorPoint destination)
    {
        // Fields are written into the destination's existing anchor object rather than replacing
        // it.
        destination.target = source.target;
        destination.relative = source.relative;
        destination.absolute = source.absolute;
    }

    public sealed class AnchorSnapshot
    {
        public UIWidget.Pivot Pivot;
        public UIRect.AnchorPoint Left;
        public UIRect.AnchorPoint Right;
        public UIRect.AnchorPoint Top;
        public UIRect.AnchorPoint Bottom;
    }
}
