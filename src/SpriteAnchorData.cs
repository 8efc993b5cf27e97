/*
 * Plain holder pairing an anchor transform with a UI sprite and an offset, all set by the
 * constructor.
 */
using UnityEngine;

sealed class SpriteAnchorData
{
    public Transform Anchor;
    public UISprite Icon;
    public Vector3 Offset;

    public SpriteAnchorData(Transform anchor, UISprite icon, Vector3 offset)
    {
        Anchor = anchor;
        Icon = icon;
        Offset = offset;
    }
}
