/*
 * Plays the supernova effect at a team base. SetEffect stores the effect and its transform, and
 * StartSupernova later uses both of them. StartSupernova hides that base's fusion shield, moves
 * the effect to the shield's position, starts the effect and broadcasts its game object. SetEffect
 * must run before StartSupernova, which reads both stored fields without checks. The base's id,
 * its game object and whether its team is the local group come from the injected registry, team
 * service and lock tracker.
 */
using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class ConnectionManager
{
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
    internal GameObjectBroadcaster Broadcaster
    {
        private get
        {
            return _broadcaster;
        }
        set
        {
            _broadcaster = value;
        }
    }

    [Inject]
    internal AiTeamService TeamService
    {
        private get
        {
            return _teamService;
        }
        set
        {
            _teamService = value;
        }
    }

    public void StartSupernova(int a, Action b)
    {
        // The effect goes to the other team: a of 0 picks team 1, and any other value, such as 1
        // or 2, picks team 0.
        var team = a == 0 ? 1 : 0;
        _effect.gameObject.SetActive(true);
        var teamBaseIndex = Registry.GetTargetId(Simulation.Hardware.Weapons.TargetType.TeamBase, team);
        var teamTransform = TeamService.GetGameObject(Simulation.Hardware.Weapons.TargetType.TeamBase, teamBaseIndex).transform;
        var fusionShieldController = teamTransform.GetComponentInChildren<FusionShieldController>();
        // The shield is switched off first and its position is then copied to the effect, so the
        // effect stands where the shield was.
        fusionShieldController.gameObject.SetActive(false);
        _effectTransform.position = fusionShieldController.transform.position;
        _effect.StartEffect(team, LockTracker.IsLocalGroup(team), teamTransform, b);
        Broadcaster.Broadcast(_effect.gameObject);
    }

    internal void SetEffect(SupernovaEffect a)
    {
        _effect = a;
        _effectTransform = a.transform;
    }

    private TargetLockTracker _lockTracker;

    private TargetRegistryService _registry;

    private GameObjectBroadcaster _broadcaster;

    private AiTeamService _teamService;

    private SupernovaEffect _effect;

    private Transform _effectTransform;
}
