using UnityEngine;

internal interface BoundsBase
{
    /// <summary>
    /// Start and end points are read-only Vector3 values.
    /// </summary>
    Vector3 GetStart();
    Vector3 GetEnd();
}
