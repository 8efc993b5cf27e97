using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware
{
    /// <summary>
    /// Implementor on a cube: whether the part is disabled or enabled, each a value that engines
    /// can listen to, and whether it is off screen and in range of the camera.
    /// </summary>
    internal sealed class PartStateImplementor : MonoBehaviour, AmmoData, RecoilComponent, AerofoilComponent
    {
        DispatchOnChange<bool> _partDisabled;
        DispatchOnChange<bool> _partEnabled;

        public DispatchOnChange<bool> isPartDisabled
        {
            get { return _partDisabled ?? (_partDisabled = new DispatchOnChange<bool>(gameObject.GetInstanceID())); }
        }

        public DispatchOnChange<bool> isPartEnabled
        {
            get
            {
                if (_partEnabled == null)
                {
                    _partEnabled = new DispatchOnChange<bool>(gameObject.GetInstanceID());
                    _partEnabled.value = true;
                }
                return _partEnabled;
            }
        }

        public bool disabled { get { return isPartDisabled.value; } }

        bool AmmoData.enabled { get { return isPartEnabled.value; } }

        public bool isEnabled { get { return isPartEnabled.value; } }

        public bool offScreen { get; set; }

        public bool inRange { get; set; } = true;
    }
}
