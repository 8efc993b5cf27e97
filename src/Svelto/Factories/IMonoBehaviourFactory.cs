using System;
using UnityEngine;

namespace Svelto.Factories
{
    /// <summary>
    /// Runs the given constructor of a component (which adds it somewhere) and hands the component
    /// to the context, so it is injected.
    /// </summary>
    public interface IMonoBehaviourFactory
    {
        M Build<M>(Func<M> constructor) where M : MonoBehaviour;
    }
}
