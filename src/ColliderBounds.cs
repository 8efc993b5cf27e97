using UnityEngine;

/// <summary>
/// Axis-aligned extents and root-relative offset of a box collider, taking world scale and rotation
/// into account.
/// </summary>
internal sealed class ColliderBounds : BoundsBase
{
    public ColliderBounds(Collider collider)
    {
        // Only box colliders are supported; any other collider type gives null here and fails
        // below.
        var boxCollider = collider as BoxCollider;

        var colliderTransform = collider.GetComponent<Transform>();
        var trRoot = TransformUtility.RetrieveObjectParentTransform(colliderTransform);

        Vector3 scaledSize = colliderTransform.lossyScale;
        Vector3 rotatedSize = Vector3.zero;

        for (int i = 0; i < 3; ++i)
            rotatedSize[i] = boxCollider.size[i] * scaledSize[i];

        // Abs after rotating gives the rotated box's size along each axis, e.g. size (2,0,4)
        // rotated 90 degrees about Y becomes (4,0,2).
        rotatedSize = colliderTransform.rotation * rotatedSize;

        for (int i = 0; i < 3; ++i)
            rotatedSize[i] = Mathf.Abs(rotatedSize[i]);

        SetExtents(rotatedSize);
        // Center is rotated but not scaled, so on scaled transforms the offset uses the unscaled
        // center.
        SetOffset(colliderTransform.position - trRoot.position + colliderTransform.rotation * boxCollider.center);
    }

    public Vector3 GetSize()
    {
        return _extents;
    }

    void SetExtents(Vector3 value)
    {
        _extents = value;
    }

    public Vector3 GetCenter()
    {
        return _offset;
    }

    void SetOffset(Vector3 value)
    {
        _offset = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Vector3 _extents;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Vector3 _offset;
}
