using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// Implementor of a chaingun's spin: its start and stop events, its barrel (the cube's own
    /// transform), and its looks and sound, of which a blank placeholder has none.
    /// </summary>
    internal sealed class ChaingunImplementor : MonoBehaviour, IWeaponSpinEventComponent, IWeaponSpinAudioComponent, IWeaponSpinVortexEffectComponent,
        IWeaponHeatEffectComponent, IWeaponSpinTransformComponent, IWeaponShellParticlesComponent
    {
        readonly Dispatcher<int> started = new Dispatcher<int>(), stopped = new Dispatcher<int>();

        public Dispatcher<int> spinStarted { get { return started; } }
        public Dispatcher<int> spinStopped { get { return stopped; } }
        public string spinLoopAudioEvent { get { return string.Empty; } }
        public string spinLoopPowerParameter { get { return string.Empty; } }
        public Renderer spinVortexRenderer { get { return null; } }
        public float spinVortexThreshold { get { return 0f; } }
        public Renderer[] heatRenderers { get { return null; } }
        public float heatIncreaseSpeed { get { return 0f; } }
        public float heatDecreaseSpeed { get { return 0f; } }
        public Transform spinBarrelTransform { get { return transform; } }
        public float spinBarrelSpeedScale { get { return 1f; } }
        public GameObject shellParticlesPrefab { get { return null; } }
        public Transform[] shellParticlesLocations { get { return new Transform[0]; } }
        public int nextShellLocation { get; set; }
    }
}
