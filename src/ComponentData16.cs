using UnityEngine;

/// <summary>
/// The axis that a wheel turns round, in the wheel's own space.
/// </summary>
internal interface ComponentData16
{
    Vector3 GetRotationAxis();
}
