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
        // Rotating can make components negative, hence the absolute values below.
        size = component.rotation * size;
        for (int i = 0; i < 3; i++)
        {
            size[i] = Mathf.Abs(size[i]);
        }
        this.SetMin(size);
        // Centre is in world axes but relative to the root's position.
        this.SetMax(component.position - rootPosition + component.rotation * wheelCollider.center);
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
