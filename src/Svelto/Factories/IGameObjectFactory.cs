using UnityEngine;

namespace Svelto.Factories
{
    /// <summary>
    /// Makes game objects from prefabs and hands their components to the context, so they are
    /// injected as scene objects are.
    /// </summary>
    public interface IGameObjectFactory
    {
        GameObject Build(string prefabName);
        GameObject Build(GameObject prefab);
        void RegisterPrefab(GameObject prefab, string prefabName, GameObject parent);
    }
}
