using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Modules
{
    /// <summary>
    /// Implementor on a radar module cube: whether its radar is on and for how long still, how long
    /// it lasts (from its stats), and its activation's effects (the prefabs that its team and the
    /// enemies see, where they stand and the animator that plays).
    /// </summary>
    internal sealed class RadarModuleImplementor : MonoBehaviour, IRadarState, WeaponInfo, IActivationVfxSource
    {
        public GameObject activationVfx, enemyActivationVfx;
        public Transform anchor;
        public Animator animator;

        DispatchOnChange<bool> _active;

        public DispatchOnChange<bool> isRadarActive { get { return _active ?? (_active = new DispatchOnChange<bool>(gameObject.GetInstanceID())); } }
        public float radarRemainingTime { get; set; }
        public float radarDuration { get; set; }
        public GameObject activationVfxPrefab { get { return activationVfx; } }
        public GameObject enemyActivationVfxPrefab { get { return enemyActivationVfx; } }
        public Transform vfxAnchor { get { return anchor; } }
        public Animator animatorComponent { get { return animator; } }
    }
}
