using UnityEngine;

/// <summary>
/// Component of a weapon that gives the prefab of its projectile: one for a weapon on the other
/// team (GetEnemyProjectilePrefab), one for the others (GetFriendlyProjectilePrefab).
/// </summary>
internal interface ModelFactory
{
    GameObject GetEnemyProjectilePrefab();
    GameObject GetFriendlyProjectilePrefab();
}
