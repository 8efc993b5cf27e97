using UnityEngine;

internal interface PathingComponent
{
    /// <summary>
    /// Returns a Vector3 position; this interface has no matching setter.
    /// </summary>
    Vector3 GetWorldPosition();
    Vector3 __nfc459513ecc379f0ed9e03e5() { return GetWorldPosition(); }
}
