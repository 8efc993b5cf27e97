// Stand-in for NGUI's UIRect: the base of widgets and panels, with its alpha and its four anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart
    }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public void SetAnchor(Transform t)
    {
        foreach (AnchorPoint anchor in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
        {
            anchor.target = t;
            anchor.absolute = 0;
        }
        leftAnchor.relative = 0f;
        bottomAnchor.relative = 0f;
        rightAnchor.relative = 1f;
        topAnchor.relative = 1f;
    }

    public void SetAnchor(float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
    {
        Set(leftAnchor, left, leftOffset);
        Set(bottomAnchor, bottom, bottomOffset);
        Set(rightAnchor, right, rightOffset);
        Set(topAnchor, top, topOffset);
    }

    static void Set(AnchorPoint anchor, float relative, int absolute)
    {
        anchor.relative = relative;
        anchor.absolute = absolute;
    }

    // Nothing is drawn here, so anchors place nothing: these keep the anchors as they are.
    public void ResetAnchors()
    {
    }

    public void UpdateAnchors()
    {
    }
}
