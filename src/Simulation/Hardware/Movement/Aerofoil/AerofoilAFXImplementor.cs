/*
 * Exposes fixed audio settings for an aerofoil through IAerofoilAFXComponent. There is one level
 * value, set in the Unity Inspector, and three parameter-name strings that callers read through
 * the interface's lower-case properties.
 */
using Simulation.SubSystems.Pathing;
using Simulation.Turrets;
using Svelto.ECS;
using Svelto.ECS.Hybrid;
using UnityEngine;
using Fabric;
using Simulation.Systems.Audio;
using Simulation.Hardware.Weapons.Shared;

namespace Simulation.Hardware.Movement.Aerofoil
{
    class AerofoilAFXImplementor : MonoBehaviour, IAerofoilAFXComponent
    {
        /// <summary>
        /// Public, so Unity serializes it and it can be set per prefab. The audioLevel property
        /// only reads it.
        /// </summary>
        public float AudioLevel;
        public float audioLevel
        {
            get
            {
                return AudioLevel;
            }
        }

        /// <summary>
        /// Being a const, this value is copied into any code that references AudioParamLevel
        /// directly at compile time. The property route reads it from here.
        /// </summary>
        public const string AudioParamLevel = "LEVEL";
        public string audioParamLevel
        {
            get
            {
                return AudioParamLevel;
            }
        }

        /// <summary>
        /// Exposed to readers through audioParamPower.
        /// </summary>
        public const string AudioParamPower = "POWER";
        public string audioParamPower
        {
            get
            {
                return AudioParamPower;
            }
        }

        /// <summary>
        /// Exposed to readers through audioParamLift.
        /// </summary>
        public const string AudioParamLift = "LIFT";
        public string audioParamLift
        {
            get
            {
                return AudioParamLift;
            }
        }
    }
}
