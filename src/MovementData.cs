using UnityEngine;

interface MovementData
{
    /// <summary>
    /// Both objects are read-only through this contract.
    /// </summary>
    GameObject GetPrimaryObject();
    GameObject GetSecondaryObject();
    // The plain prefab and the enemy one (prefab_E) under their readers' names.
    GameObject prefab { get { return GetPrimaryObject(); } }
    GameObject GetPrefab() { return GetPrimaryObject(); }
    GameObject GetRemotePrefab() { return GetPrimaryObject(); }
    GameObject prefab_E { get { return GetSecondaryObject(); } }
    GameObject GetEnemyPrefab() { return GetSecondaryObject(); }
    GameObject GetLocalPrefab() { return GetSecondaryObject(); }
}
