using UnityEngine;

namespace Simulation.Hardware.Modules
{
    /// <summary>
    /// Implementor on an EMP module cube: the stats that its locators read when they are spawned
    /// (from its stats): how long a locator counts down, how long it stuns and how far it reaches.
    /// </summary>
    internal sealed class EmpModuleImplementor : MonoBehaviour, IFloatParam, IPlayerHitTimeHolder, IWarningRadiusHolder
    {
        public float countdown, stunTime, stunRadius;

        public float GetParam() { return countdown; }
        public void SetParam(float value) { countdown = value; }
        public float GetPlayerHitTime() { return stunTime; }
        public void SetPlayerHitTime(float value) { stunTime = value; }
        public float GetWarningRadius() { return stunRadius; }
        public void SetWarningRadius(float radius) { stunRadius = radius; }
    }
}
