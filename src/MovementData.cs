using UnityEngine;

/// <summary>
/// Returns a primary and a secondary GameObject.
/// </summary>
interface MovementData
{
    GameObject GetPrimaryObject();
    GameObject GetSecondaryObject();
}
