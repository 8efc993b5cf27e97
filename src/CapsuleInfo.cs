using System.Collections.Generic;
using UnityEngine;

internal interface CapsuleInfo
{
    GameObject GetHeadObject();
    GameObject GetBodyObject();
    /// <summary>
    /// Returns a mutable List, and the index is also settable.
    /// </summary>
    List<Transform> GetTransforms();
    int GetIndex();
    void SetIndex(int index);
    GameObject GetAllyEffectPrefab() { return GetHeadObject(); }
    GameObject GetEnemyEffectPrefab() { return GetBodyObject(); }
    List<Transform> GetMuzzles() { return GetTransforms(); }
    int GetMuzzleIndex() { return GetIndex(); }
    int GetCurrentMuzzleIndex() { return GetIndex(); }
    void SetMuzzleIndex(int index) { SetIndex(index); }
}
