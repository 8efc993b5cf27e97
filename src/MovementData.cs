using UnityEngine;

interface MovementData
{
    /// <summary>
    /// Both objects are read-only through this contract.
    /// </summary>
    GameObject GetPrimaryObject();
    GameObject GetSecondaryObject();
    // The plain prefab and the enemy one (prefab_E) under their readers' names.
}
