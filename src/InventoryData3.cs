using UnityEngine;

/// <summary>
/// The hit effect prefabs of a weapon or base: one for allies, one for enemies, and the local and
/// remote players' own.
/// </summary>
interface InventoryData3
{
    GameObject GetPrefab();
    GameObject GetEnemyPrefab();
    GameObject GetLocalPrefab();
    GameObject GetRemotePrefab();
}
