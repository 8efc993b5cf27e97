/*
 * Approximates a capsule collider with a box aligned to the world axes. The box is sized from the
 * capsule's radius, height, direction, scale and rotation. Its centre is given relative to the
 * object's root transform. All the work happens in the constructor, and the two getters only
 * return the stored results.
 */
using UnityEngine;

internal sealed class CapsuleBounds : BoundsBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector3 extents;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Vector3 offset;

    public CapsuleBounds(Collider collider)
    {
        int axis;
        int index;
        CapsuleCollider capsule = collider as CapsuleCollider;
        Transform colliderTransform = collider.GetComponent<Transform>();
        Vector3 size = default(Vector3);
        float diameter = default(float);
        Transform root = TransformUtility.RetrieveObjectParentTransform(colliderTransform);
        Vector3 center = default(Vector3);
        Vector3 scale = colliderTransform.lossyScale;
        diameter = (2f * capsule.radius);
        size = Vector3.zero;
        center = Vector3.zero;
        for (axis = 0; axis < 3; axis++)
        {
            if (axis == capsule.direction)
            {
                // Along the capsule's axis the box is three quarters of the longer of height and
                // diameter. Across it, the box is 95% of the diameter. With radius 0.5, height 3
                // and direction 1, that gives (0.95, 2.25, 0.95) before scaling.
                size[axis] = (Mathf.Max(capsule.height, diameter) * 0.75f);
            }
            else
            {
                size[axis] = (diameter * 0.95f);
            }

            // Each axis is multiplied by the matching component of the world-space `lossyScale`.
            size[axis] *= scale[axis];
            // The capsule centre is transformed into world space, then measured from the root.
            center[axis] = (colliderTransform.TransformPoint(capsule.center)[axis] - root.position[axis]);
        }

        // Each box axis is rotated on its own and its absolute components summed, which gives the
        // rotated box's size along each world axis.
        Vector3 sizedAxes = size;
        size = Vector3.zero;
        for (axis = 0; axis < 3; axis++)
        {
            Vector3 rotatedAxis = Vector3.zero;
            rotatedAxis[axis] = sizedAxes[axis];
            // For example, rotating the box (0.95, 2.25, 0.95) by 90° about Z sends its Y edge
            // onto X, giving (2.25, 0.95, 0.95).
            rotatedAxis = colliderTransform.rotation * rotatedAxis;
            for (index = 0; index < 3; index++)
            {
                size[index] += Mathf.Abs(rotatedAxis[index]);
            }
        }

        this.SetExtents(size);
        this.SetOffset(center);
    }

    /// <summary>
    /// Returns the full box size along the world axes, not half-sizes, despite the field's name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public Vector3 GetSize()
    {
        return this.extents;
    }

    private void SetExtents(Vector3 value)
    {
        this.extents = value;
    }

    /// <summary>
    /// Returns the capsule centre as a world-axis offset from the root's position; it is not
    /// rotated into the root's frame.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public Vector3 GetCenter()
    {
        return this.offset;
    }

    private void SetOffset(Vector3 value)
    {
        this.offset = value;
    }
}
