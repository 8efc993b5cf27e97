using UnityEngine;

interface IPrefabReference
{
    GameObject GetPrefabObject();
    string GetPrefabName();
    GameObject __n86257611c29426594da054a5() { return GetPrefabObject(); }
    string __n3f824807e73d509ce0c39dfa() { return GetPrefabName(); }
}
