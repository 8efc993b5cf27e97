using UnityEngine;

namespace Simulation.Hardware.Movement
{
    /// <summary>
    /// Implementor on a movement cube: its speed settings, the prefab's values, which the vehicle's
    /// speed engine scales and averages over the machine's parts.
    /// </summary>
    internal sealed class MovementSpeedImplementor : MonoBehaviour, IMaxSpeedSettings, CameraData, ControllerComponent, IModifierInfo, EngineComponent
    {
        public Vector3 positiveAxisMaxSpeed { get; set; } = Vector3.one;
        public Vector3 negativeAxisMaxSpeed { get; set; } = Vector3.one;
        public float maxSpeed { get; set; } = 100f;

        public float horizontalMaxSpeed { get; set; } = 100f;
        public float verticalMaxSpeed { get; set; } = 100f;
        public float speedBoost { get; set; }
        public int minRequiredItems { get; set; } = 1;
        public float minRequiredItemsModifier { get; set; } = 1f;

        public float speedModifier { get { return 1f; } }
        public float minItemsModifier { get; set; } = 1f;

        public bool isValid { get { return true; } }
        public bool affectsMaxSpeed { get { return true; } }

        public float maxCarryMass { get; set; }
    }
}
