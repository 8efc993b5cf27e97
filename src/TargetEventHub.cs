/*
 * Routes weapon hit results to subscribers by target type, keeps the Fabric manager's language in
 * step with localization, and lists the nodes built for one combat entity. Callers add and remove
 * handlers on the hub, then call Dispatch with enemy and unit hit lists. The synchronizer applies
 * the language once at injection and again on each localization callback until the framework is
 * destroyed.
 */
using System;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class TargetEventHub
{
    /// <summary>
    /// Each event starts with an empty delegate, so Dispatch can invoke it without a null check
    /// even when no handler is subscribed.
    /// </summary>
    private event Action<int, int, FasterList<CubeEntity>, TargetType> _unitAction = delegate { };
    private event Action<int, int, FasterList<CubeEntity>, TargetType> _enemyAction = delegate { };
    private event Action<int, int> _completedAction = delegate { };
    private event Action<int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> _teamBaseAction = delegate { };

    public void AddUnitAction(Action<int, int, FasterList<CubeEntity>, TargetType> action)
    {
        _unitAction += action;
    }

    public void RemoveUnitAction(Action<int, int, FasterList<CubeEntity>, TargetType> action)
    {
        _unitAction -= action;
    }

    public void AddEnemyAction(Action<int, int, FasterList<CubeEntity>, TargetType> action)
    {
        _enemyAction += action;
    }

    public void RemoveEnemyAction(Action<int, int, FasterList<CubeEntity>, TargetType> action)
    {
        _enemyAction -= action;
    }

    public void AddCompletedAction(Action<int, int> action)
    {
        _completedAction += action;
    }

    public void RemoveCompletedAction(Action<int, int> action)
    {
        _completedAction -= action;
    }

    public void AddTeamBaseAction(Action<int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> action)
    {
        _teamBaseAction += action;
    }

    public void RemoveTeamBaseAction(Action<int, FasterList<CubeEntity>, FasterList<CubeEntity>, TargetType> action)
    {
        _teamBaseAction -= action;
    }

    /// <summary>
    /// For a player target, enemy hits are sent before unit hits, each only when its list is
    /// non-empty, and the completed event fires every time; a team base gets both lists and
    /// targetType rather than hitType in one call; other target types are dropped.
    /// </summary>
    public void Dispatch(int shooterId, int machineId, FasterList<CubeEntity> enemyHits, FasterList<CubeEntity> unitHits, TargetType hitType, TargetType targetType)
    {
        if (targetType == TargetType.Player)
        {
            if (enemyHits.Count > 0)
                _enemyAction(shooterId, machineId, enemyHits, hitType);
            if (unitHits.Count > 0)
                _unitAction(shooterId, machineId, unitHits, hitType);
            _completedAction(shooterId, machineId);
        }
        else if (targetType == TargetType.TeamBase)
        {
            _teamBaseAction(machineId, enemyHits, unitHits, targetType);
        }
    }
}

internal sealed class LanguageSynchronizer : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    internal LocalizationListener Localization { private get; set; }

    public void OnDependenciesInjected()
    {
        // Applying once before subscribing sets the language already current at injection, not
        // only after the next change.
        SetLanguage();
        Localization.localizeCallback += SetLanguage;
    }

    public void OnFrameworkDestroyed()
    {
        Localization.localizeCallback -= SetLanguage;
    }

    private void SetLanguage()
    {
        Fabric.FabricManager.Instance.SetLanguageByName(StringTableBase<StringTable>.Instance.language);
    }
}

internal sealed class CombatEntityDescriptor3 : EntityDescriptor
{
    /// <summary>
    /// Static, so every descriptor instance shares these five builders.
    /// </summary>
    private static readonly INodeBuilder[] nodesToBuild = {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<ItemNode2>(),
        new NodeBuilder<PlayerNode8>(),
        new NodeBuilder<PlayerNode6>(),
        new NodeBuilder<PlayerNode15>(),
    };

    public CombatEntityDescriptor3(object[] externalImplementors) : base(nodesToBuild, externalImplementors)
    {
    }
}
