using UnityEngine;

internal interface BoundsBase
{
    /// <summary>
    /// Size and centre are read-only Vector3 values.
    /// </summary>
    Vector3 GetSize();
    Vector3 GetCenter();
}
