using UnityEngine;

internal interface VisualComponent
{
    /// <summary>
    /// Target object and label are both read-only through this interface.
    /// </summary>
    GameObject GetTargetObject();
    string GetTargetLabel();
    GameObject prefab { get { return GetTargetObject(); } }
    GameObject GetPrefab() { return GetTargetObject(); }
    string audioEvent { get { return GetTargetLabel(); } }
    string GetAudioEvent() { return GetTargetLabel(); }
}
