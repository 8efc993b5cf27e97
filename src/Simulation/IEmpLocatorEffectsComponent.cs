using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
    internal interface IEmpLocatorEffectsComponent
    {
        /// <summary>
        /// The effect prefabs of an EMP locator, one for the allies' team and one for the enemies'.
        /// </summary>
        GameObject stunMainEffectAllyPrefab { get; }
        GameObject stunMainEffectEnemyPrefab { get; }
        GameObject machineStunEffectAllyPrefab { get; }
        GameObject machineStunEffectEnemyPrefab { get; }
        GameObject machineRecoverEffectAllyPrefab { get; }
        GameObject machineRecoverEffectEnemyPrefab { get; }
        GameObject crackDecalAllyPrefab { get; }
        GameObject crackDecalEnemyPrefab { get; }
        GameObject glowFloorEffectAllyPrefab { get; }
        GameObject glowFloorEffectEnemyPrefab { get; }
        Dispatcher<IEmpLocatorEffectsComponent, GlowFloorEffectData> playGlowFloorEffect { get; }
    }
}
