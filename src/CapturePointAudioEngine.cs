/*
 * Turns capture-point notifications from a CubeChangeObserver into voice lines and sounds. The
 * observer calls OnCapturePointEvent, which dispatches on slotKind. The occupied and under-attack
 * handlers fetch the point's WeaponTargetNode by slotData.row and ask TeamService whether the
 * local group is involved. Voice lines go through one shared SaveStringCommand, which exists only
 * after OnDependenciesInjected has run. Loop and team sounds are posted straight to the Fabric
 * EventManager.
 */
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.ECS;
using Svelto.IoC;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

internal sealed class CapturePointAudioEngine : IQueryableNodeEngine, IInitialize, IEngine
{
    [Inject] internal TargetLockTracker TeamService
    {
        private get
        {
            TargetLockTracker obj = _teamService;
            return obj;
        }
        set
        {
            _teamService = value;
        }
    }
    [Inject] internal ICommandFactory CommandFactory
    {
        private get
        {
            ICommandFactory obj = _commandFactory;
            return obj;
        }
        set
        {
            _commandFactory = value;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private TargetLockTracker _teamService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ICommandFactory _commandFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IEngineNodeDB _nodesDB;
    private SaveStringCommand _saveStringCommand;
    /// <summary>
    /// Holds the Time.time at which each under-attack alert last played. The constructor seeds the
    /// events for positions 0 to 2 with 0, so those alerts stay silent while Time.time is 10 or
    /// less.
    /// </summary>
    private Dictionary<AudioFabricGameEvents, float> _lastAlertTimes = new Dictionary<AudioFabricGameEvents, float>();

    public CapturePointAudioEngine(CubeChangeObserver observer)
    {
        observer.AddAction(OnCapturePointEvent);
        for (int index = 0; index < 3; ++index)
        {
            _lastAlertTimes[GetUnderAttackEvent((CapturePointVisualPosition)index)] = 0.0f;
        }
    }

    public IEngineNodeDB GetNodesDatabase()
    {
        return _nodesDB;
    }

    /// <summary>
    /// The framework assigns this, and the handlers read it through GetNodesDatabase, so it must be
    /// set before any occupied or under-attack event arrives.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    /// <summary>
    /// Builds the one SaveStringCommand that every voice line reuses; CommandFactory must already
    /// be injected when this runs.
    /// </summary>
    public void OnDependenciesInjected()
    {
        _saveStringCommand = CommandFactory.Build<SaveStringCommand>();
    }

    /// <summary>
    /// Occupying and not-occupied states make no sound, and any kind not listed here is ignored.
    /// </summary>
    private void OnCapturePointEvent(ref PlayerCubeSlotData slotData)
    {
        switch (slotData.slotKind)
        {
            case CapturePointEventType.CapturePointOccupied:
                OnCapturePointOccupied(slotData);
                break;
            case CapturePointEventType.CapturePointOccuppying:
            case CapturePointEventType.CapturePointNotOccupied:
                break;
            case CapturePointEventType.CapturePointUnderAttack:
                OnCapturePointUnderAttack(slotData);
                break;
            case CapturePointEventType.CracOccupied:
                OnCracOccupied(slotData.level);
                break;
        }
    }

    /// <summary>
    /// The voice line and the alarm both play only when level is the local group.
    /// </summary>
    private void OnCracOccupied(int level)
    {
        if (TeamService.IsLocalGroup(level))
        {
            _saveStringCommand.Inject(AudioFabricEvent.StringEvents[174]).Execute();
            EventManager.Instance.PostEvent("Alarm_CracPossession");
        }
    }

    /// <summary>
    /// Column and level are tested separately. A local column plays the throttled alert for the
    /// point's position, read from locomotion.GetLevel(). A non-local level starts the point's loop
    /// event, so one event can do both, either or neither.
    /// </summary>
    private void OnCapturePointOccupied(PlayerCubeSlotData slotData)
    {
        WeaponTargetNode targetNode = GetNodesDatabase().QueryNode<WeaponTargetNode>(slotData.row);
        if (TeamService.IsLocalGroup(slotData.column))
        {
            PlayUnderAttackAlert((CapturePointVisualPosition)targetNode.locomotion.GetLevel());
        }
        if (!TeamService.IsLocalGroup(slotData.level))
        {
            EventManager.Instance.PostEvent(targetNode.aiming.loopAudioEvent, EventAction.PlaySound);
        }
    }

    /// <summary>
    /// Limits each event to one play per 10 seconds. With the last play at 42.0 and Time.time at
    /// 50.0, elapsed is 8 and nothing plays. At 52.5 elapsed is 10.5, so the stamp becomes 52.5 and
    /// the line plays.
    /// </summary>
    private void PlayUnderAttackAlert(CapturePointVisualPosition position)
    {
        AudioFabricGameEvents alertEvent = GetUnderAttackEvent(position);
        float elapsed = Time.time - _lastAlertTimes[alertEvent];
        if (elapsed > 10.0f)
        {
            _lastAlertTimes[alertEvent] = Time.time;
            _saveStringCommand.Inject(AudioFabricEvent.StringEvents[(int)alertEvent]).Execute();
        }
    }

    /// <summary>
    /// Any value other than Near, Middle or Far falls back to the near-point event.
    /// </summary>
    private AudioFabricGameEvents GetUnderAttackEvent(CapturePointVisualPosition position)
    {
        AudioFabricGameEvents alertEvent = AudioFabricGameEvents.VO_RBA_NT_UAttack;
        switch (position)
        {
            case CapturePointVisualPosition.Near:
                alertEvent = AudioFabricGameEvents.VO_RBA_NT_UAttack;
                break;
            case CapturePointVisualPosition.Middle:
                alertEvent = AudioFabricGameEvents.VO_RBA_MT_UAttack;
                break;
            case CapturePointVisualPosition.Far:
                alertEvent = AudioFabricGameEvents.VO_RBA_FT_UAttack;
                break;
        }
        return alertEvent;
    }

    /// <summary>
    /// Announces the capture at the point's position, as local or enemy according to level, then
    /// picks a team sound from a linked count. A local level counts the capture points linked to
    /// it. Otherwise a set column counts the points linked to column and adds one, so 2 becomes 3.
    /// A column of -1 plays count 1 with the flag true.
    /// </summary>
    private void OnCapturePointUnderAttack(PlayerCubeSlotData slotData)
    {
        WeaponTargetNode targetNode = GetNodesDatabase().QueryNode<WeaponTargetNode>(slotData.row);
        bool isLocal = TeamService.IsLocalGroup(slotData.level);
        PlayCapturedEvent((CapturePointVisualPosition)targetNode.locomotion.GetLevel(), isLocal);
        if (isLocal)
        {
            int linkedCount = TeamService.CountLinkedTargets(TargetType.CapturePoint, slotData.level);
            PlayEnemyTeamEvent(linkedCount, true);
        }
        else if (slotData.column != -1)
        {
            int linkedCount = TeamService.CountLinkedTargets(TargetType.CapturePoint, slotData.column) + 1;
            PlayEnemyTeamEvent(linkedCount, false);
        }
        else
        {
            PlayEnemyTeamEvent(1, true);
        }
    }

    /// <summary>
    /// Only counts 1 to 3 make a sound, and the flag picks one of two StringEvents indices; for
    /// example, count 2 with false plays index 53.
    /// </summary>
    private void PlayEnemyTeamEvent(int linkedCount, bool isNeutralized)
    {
        switch (linkedCount)
        {
            case 1:
                int nearIndex = isNeutralized ? 46 : 51;
                EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[nearIndex], EventAction.PlaySound);
                break;
            case 2:
                int middleIndex = isNeutralized ? 50 : 53;
                EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[middleIndex], EventAction.PlaySound);
                break;
            case 3:
                int farIndex = isNeutralized ? 51 : 46;
                EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[farIndex], EventAction.PlaySound);
                break;
        }
    }

    /// <summary>
    /// Unknown positions keep the local near-point line, and unlike the under-attack alerts this
    /// line is never throttled.
    /// </summary>
    private void PlayCapturedEvent(CapturePointVisualPosition position, bool isLocal)
    {
        AudioFabricGameEvents capturedEvent = AudioFabricGameEvents.VO_RBA_NT_Captured;
        switch (position)
        {
            case CapturePointVisualPosition.Near:
                if (isLocal)
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_NT_Captured;
                }
                else
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_NT_E_Captured;
                }
                break;
            case CapturePointVisualPosition.Middle:
                if (isLocal)
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_MT_Captured;
                }
                else
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_MT_E_Captured;
                }
                break;
            case CapturePointVisualPosition.Far:
                if (isLocal)
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_FT_Captured;
                }
                else
                {
                    capturedEvent = AudioFabricGameEvents.VO_RBA_FT_E_Captured;
                }
                break;
        }
        _saveStringCommand.Inject(AudioFabricEvent.StringEvents[(int)capturedEvent]).Execute();
    }
}
