using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The camera of the battle; the minimap turns with its rotation when it is not locked. When
    /// injected it hands itself to the minimap's presenter.
    /// </summary>
    internal sealed class SimulationCamera : MonoBehaviour, Svelto.IoC.IInitialize
    {
        [Svelto.IoC.Inject]
        internal IMinimapView Minimap { private get; set; }

        void Svelto.IoC.IInitialize.OnDependenciesInjected()
        {
            Minimap.SetCamera(this);
        }
    }
}
