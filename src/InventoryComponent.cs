using UnityEngine;

/// <summary>
/// The shield hit effect prefabs, for allies, enemies and the local player, and the sound of a
/// hit.
/// </summary>
interface InventoryComponent
{
    GameObject GetPrefab();
    GameObject GetEnemyPrefab();
    GameObject GetLocalPrefab();
    string GetAudioEvent();
}
