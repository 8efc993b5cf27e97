using System.Collections.Generic;
using Svelto.Context.Legacy;
using UnityEngine;

namespace Svelto.Factories
{
    /// <summary>
    /// Builds a prefab registered under its name (under the parent it was registered with), or
    /// else the one the engine loads by that name, and tells the context of each component of the
    /// new object and of its children.
    /// </summary>
    public class GameObjectFactory : IGameObjectFactory
    {
        public GameObjectFactory(IUnityContextHierarchyChangedListener root)
        {
            _root = root;
        }

        public GameObject Build(string prefabName)
        {
            KeyValuePair<GameObject, GameObject> registered;

            if (_prefabs.TryGetValue(prefabName, out registered))
            {
                GameObject built = Build(registered.Key);
                if (registered.Value != null)
                    built.transform.parent = registered.Value.transform;

                return built;
            }

            GameObject prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
                throw new System.ArgumentException("No prefab named " + prefabName);

            return Build(prefab);
        }

        public GameObject Build(GameObject prefab)
        {
            GameObject built = Object.Instantiate(prefab) as GameObject;

            foreach (MonoBehaviour behaviour in built.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour != null)
                    _root.OnMonobehaviourAdded(behaviour);
            }

            return built;
        }

        public void RegisterPrefab(GameObject prefab, string prefabName, GameObject parent)
        {
            _prefabs[prefabName] = new KeyValuePair<GameObject, GameObject>(prefab, parent);
        }

        readonly IUnityContextHierarchyChangedListener _root;
        readonly Dictionary<string, KeyValuePair<GameObject, GameObject>> _prefabs = new Dictionary<string, KeyValuePair<GameObject, GameObject>>();
    }
}
