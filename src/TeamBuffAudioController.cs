/*
 * Plays voice-over events for team buffs as observed state changes arrive. Once dependencies are
 * injected it subscribes to the observer and to the camera controller, and it unsubscribes from
 * both when the framework is destroyed. A jumping state plays the buff lines after five seconds, a
 * grounded state plays the removal line and forgets the last buffed group, and any other state
 * plays them at once. _buffedGroup remembers the last buffed group, so a buff line plays only when
 * that group changes.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;

sealed class TeamBuffAudioController : IInitialize, IWaitForFrameworkDestruction
{
    [Inject] internal DataObserver      TdObserver        { private get; set; }
    [Inject] internal TargetLockTracker TeamBuffProvider  { private get; set; }
    [Inject] internal SoundEventQueue   AudioService      { private get; set; }
    [Inject] internal CameraController  FrameworkNotifier { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        TdObserver.AddAction(new ObserverAction<SerializedState>(OnStateChanged));
        FrameworkNotifier.ncz(new Action<bool>(OnFrameworkStateChanged));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        TdObserver.RemoveAction(new ObserverAction<SerializedState>(OnStateChanged));
        FrameworkNotifier.nda(new Action<bool>(OnFrameworkStateChanged));
    }

    void OnStateChanged(ref SerializedState state)
    {
        if (state.Jumping)
        {
            TaskRunner.Instance.Run(PlayTeamBuffDelayed(state.Coordinates, state.Stance));
        }
        else if (state.Grounded)
        {
            Play(AudioFabricGameEvents.VO_RBA_TeamBuff_Removed);
            _buffedGroup = -1;
        }
        else
        {
            PlayTeamBuff(state.Coordinates, state.Stance);
        }
    }

    IEnumerator PlayTeamBuffDelayed(float[] values, int team)
    {
        // The coroutine keeps a reference to the array, so after the wait it reads whatever the
        // array holds at that point.
        yield return new WaitForSecondsEnumerator(5f);

        PlayTeamBuff(values, team);
    }

    void PlayTeamBuff(float[] values, int team)
    {
        int localGroup = TeamBuffProvider.GetLocalGroup();
        // values must have entries at indexes 0 and 1; any local group other than 0 makes group 0
        // the other group.
        int otherGroup = localGroup == 0 ? 1 : 0;
        float localValue = values[localGroup];
        float otherValue = values[otherGroup];
        // The other group counts as buffed when its value is above zero, otherwise the local group
        // does; for example, local 0 with values {3, 0} gives buffed group 0.
        int buffedGroup = otherValue > 0f ? otherGroup : localGroup;

        bool buffChanged = buffedGroup != _buffedGroup;
        _buffedGroup = buffedGroup;

        // A change of buffed group plays a buff line picked by which side's value is higher, and a
        // tie picks the enemy line; with no change, the disconnect line plays for the team that
        // matches the given team.
        if (buffChanged)
        {
            if (localValue > otherValue)
                Play(AudioFabricGameEvents.VO_RBA_TeamDisconnected_TeamBuff);
            else
                Play(AudioFabricGameEvents.VO_RBA_EnemyDisconnected_EnemyTeamBuff);
        }
        else if (team == localGroup)
        {
            Play(AudioFabricGameEvents.VO_RBA_TeamDisconnected);
        }
        else
        {
            Play(AudioFabricGameEvents.VO_RBA_EnemyDisconnected);
        }
    }

    void Play(AudioFabricGameEvents audioEvent)
    {
        AudioService.Post(AudioFabricEvent.Name(audioEvent));
    }

    void OnFrameworkStateChanged(bool state)
    {
        // Any framework state change, true or false, stops the state updates, and only
        // OnDependenciesInjected subscribes again.
        TdObserver.RemoveAction(new ObserverAction<SerializedState>(OnStateChanged));
    }

    /// <summary>
    /// -1 matches no group, so the first buff after start or after a grounded state always counts
    /// as a change.
    /// </summary>
    int _buffedGroup = -1;
}
