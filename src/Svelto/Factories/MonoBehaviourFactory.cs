/*
 * Builds a MonoBehaviour with the caller's constructor and reports it to the root listener before
 * returning it, so the root hears of every behaviour this factory makes.
 */
using System;
using Svelto.Context.Legacy;
using UnityEngine;

namespace Svelto.Factories
{
    public class MonoBehaviourFactory : IMonoBehaviourFactory
    {
        public MonoBehaviourFactory(IUnityContextHierarchyChangedListener root)
        {
            _root = root;
        }

        public M Build<M>(Func<M> constructor) where M : MonoBehaviour
        {
            M behaviour = constructor();
            _root.OnMonobehaviourAdded(behaviour);

            return behaviour;
        }

        readonly IUnityContextHierarchyChangedListener _root;
    }
}
