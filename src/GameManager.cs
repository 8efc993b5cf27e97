/*
 * Applies a team health buff to the selected players' cubes each time the data observer delivers a
 * SerializedState. OnDependenciesInjected registers ApplyHealthBuff and OnFrameworkDestroyed
 * removes it, so the handler lives from injection until framework teardown. For each selected id,
 * the lock tracker gives a group that indexes the state's Coordinates as a health ratio. The
 * registry gives the entity id whose cubes come from the target map. The health totals of those
 * cubes are then dispatched on the buffed observer.
 */
using Simulation.Hardware.Weapons;
using Simulation.TeamBuff;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

internal sealed class GameManager : IInitialize, IWaitForFrameworkDestruction
{
    public void OnDependenciesInjected()
    {
        Observer.AddAction(ApplyHealthBuff);
    }

    public void OnFrameworkDestroyed()
    {
        Observer.RemoveAction(ApplyHealthBuff);
    }

    private void ApplyHealthBuff(ref SerializedState a)
    {
        var dequipMask = Selection.GetIds();

        foreach (var playerIndex in dequipMask)
        {
            var statePlayerIndex = LockTracker.GetTargetGroup(TargetType.Player, playerIndex);

            var healthRatio = a.Coordinates[statePlayerIndex];

            // Players with a ratio of zero or below are skipped: their cubes keep their health and
            // no event is sent for them.
            if (healthRatio <= 0f)
                continue;

            var entityPlayerIndex = Registry.GetTargetId(TargetType.Player, playerIndex);
            var cubeHealth = TargetMap.Get(TargetType.Player, entityPlayerIndex);
            var cubeHealthDict = cubeHealth.GetSelectedObjects();
            var alteredHealth = 0;
            var alteredMaxHealth = 0;

            foreach (var cube in cubeHealthDict)
            {
                // llk holds the ratio a cube was last scaled by, and a value above 1 is divided
                // out first so a new buff does not compound an old one. For example, health 150
                // with llk 1.5 floors back to 100, and a new ratio of 1.2 then gives 120. A stored
                // ratio of 1 or less is not undone.
                if (cube.llk > 1f)
                {
                    cube.currentHealth = Mathf.FloorToInt(cube.currentHealth / cube.llk);
                }
                cube.llk = healthRatio;
                // CeilToInt rounds up, so health 101 at ratio 1.5 becomes 152 (from 151.5).
                cube.currentHealth = Mathf.CeilToInt(cube.currentHealth * healthRatio);

                // alteredHealth sums GetMaxHealth and alteredMaxHealth sums the new current
                // health. The constructor call receives the current-health sum before the
                // max-health sum.
                alteredHealth += cube.GetMaxHealth();
                alteredMaxHealth += cube.currentHealth;
            }

            var dep = new PlayerCubesBuffedDependency(playerIndex, alteredMaxHealth, alteredHealth, healthRatio);
            BuffedObserver.Dispatch(ref dep);
        }
    }

    [Inject]
    internal DataObserver Observer
    {
        private get
        {
            return _observer;
        }
        set
        {
            _observer = value;
        }
    }

    [Inject]
    internal TargetLockTracker LockTracker
    {
        private get
        {
            return _lockTracker;
        }
        set
        {
            _lockTracker = value;
        }
    }

    [Inject]
    internal TargetRegistryService Registry
    {
        private get
        {
            return _registry;
        }
        set
        {
            _registry = value;
        }
    }

    [Inject]
    internal SelectionTracker Selection
    {
        private get
        {
            return _selection;
        }
        set
        {
            _selection = value;
        }
    }

    [Inject]
    internal WeaponTargetMap TargetMap
    {
        get
        {
            return _targetMap;
        }
        private set
        {
            _targetMap = value;
        }
    }

    [Inject]
    internal PlayerCubesBuffedObserver BuffedObserver
    {
        get
        {
            return _buffedObserver;
        }
        private set
        {
            _buffedObserver = value;
        }
    }

    [Inject]
    internal StringTable2 Strings
    {
        get
        {
            return _strings;
        }
        private set
        {
            _strings = value;
        }
    }

    private DataObserver _observer;

    private TargetLockTracker _lockTracker;

    private TargetRegistryService _registry;

    private SelectionTracker _selection;

    private WeaponTargetMap _targetMap;

    private PlayerCubesBuffedObserver _buffedObserver;

    private StringTable2 _strings;
}
