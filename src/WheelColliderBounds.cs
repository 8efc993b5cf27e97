using UnityEngine;

/// <summary>
/// Builds a thin box around a wheel: GetSize holds the extent and GetCenter the centre relative to the root.
/// </summary>
internal sealed class WheelColliderBounds : BoundsBase
{
    private Vector3 _min;

    private Vector3 _max;

    public WheelColliderBounds(Collider collider)
    {
        WheelCollider wheelCollider = collider as WheelCollider;
        Transform component = wheelCollider.GetComponent<Transform>();
        Vector3 rootPosition = TransformUtility.RetrieveObjectParentTransform(component).position;
        Vector3 lossyScale = component.lossyScale;
        Vector3 size = Vector3.zero;
        // Width is a sliver; e.g. radius 0.5 at scale 1 gives 0.0075 by 0.95 by 0.95.
        size.x = 0.01f * lossyScale.x * 0.75f;
        size.y = 2f * wheelCollider.radius * lossyScale.y * 0.95f;
        size.z = 2f * wheelCollider.radius * lossyScale.z * 0.95f;
        // Each axis is rotated on its own and its absolute components summed, which gives the
        // rotated box's size along each world axis.
        Vector3 sizedAxes = size;
        size = Vector3.zero;
        for (int j = 0; j < 3; j++)
        {
            Vector3 rotatedAxis = Vector3.zero;
            rotatedAxis[j] = sizedAxes[j];
            rotatedAxis = component.rotation * rotatedAxis;
            for (int i = 0; i < 3; i++)
            {
                size[i] += Mathf.Abs(rotatedAxis[i]);
            }
        }
        this.SetMin(size);
        // Centre is scaled and rotated into world axes, relative to the root's position.
        this.SetMax(component.position - rootPosition + component.rotation * Vector3.Scale(wheelCollider.center, lossyScale));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3 GetSize()
    {
        return this._min;
    }

    private void SetMin(Vector3 value)
    {
        this._min = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3 GetCenter()
    {
        return this._max;
    }

    private void SetMax(Vector3 value)
    {
        this._max = value;
    }
}
