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

        // Summing the absolute values of each rotated box axis gives the rotated box's size along
        // each axis, e.g. size (2,0,4) rotated 90 degrees about Y becomes (4,0,2).
        Vector3 sizedAxes = rotatedSize;
        rotatedSize = Vector3.zero;

        for (int j = 0; j < 3; ++j)
        {
            Vector3 axis = Vector3.zero;
            axis[j] = sizedAxes[j];
            axis = colliderTransform.rotation * axis;

            for (int i = 0; i < 3; ++i)
                rotatedSize[i] += Mathf.Abs(axis[i]);
        }

        SetExtents(rotatedSize);
        // Center is scaled and rotated, so the offset matches the collider's world-space center.
        SetOffset(colliderTransform.position - trRoot.position + colliderTransform.rotation * Vector3.Scale(boxCollider.center, scaledSize));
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
