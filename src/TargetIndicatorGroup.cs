/*
 * Drives every registered TargetIndicatorView from game events. Objective bomb states, capture
 * point events and capture percentages arrive through the three observers subscribed in the
 * constructor. Health fractions and target registrations come from the injected event sources
 * subscribed in OnDependenciesInjected. Each handler loops over the views list and applies the
 * same change to all of them. Team numbers are mapped to friendly or enemy by the local user id,
 * and capture point indices 0 and 2 are swapped when that id is 1. OnFrameworkDestroyed removes
 * all five subscriptions.
 */
#region Using Directives

using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using UnityEngine;

#endregion

sealed class TargetIndicatorGroup : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
        internal AiTeamService TargetViewLocator
    {
        private get {
            return targetViewLocator;
        }

        set {
            targetViewLocator = value;
        }
    }

    [Inject]
        internal TargetLockTracker TargetStats
    {
        private get {
            return targetStats;
        }

        set {
            targetStats = value;
        }
    }

    [Inject]
        internal UserStatsProvider LocalTeam
    {
        private get {
            return localTeam;
        }

        set {
            localTeam = value;
        }
    }

    [Inject]
        internal HealthTracker PercentEvents
    {
        private get {
            return percentEvents;
        }

        set {
            percentEvents = value;
        }
    }

    [Inject]
        internal PlayerEventHub ItemEvents
    {
        private get {
            return itemEvents;
        }

        set {
            itemEvents = value;
        }
    }

    /// <summary>
    /// A view added after an event does not get that earlier state; it only receives later updates.
    /// </summary>
    internal void AddTargetView(TargetIndicatorView view)
    {
        views.Add(view);
    }

    /// <summary>
    /// Uses the injected PercentEvents and ItemEvents, so injection has to be complete first.
    /// </summary>
    public void OnDependenciesInjected()
    {
        PercentEvents.AddFractionListener(OnPercentChanged);
        ItemEvents.AddOpened(OnItemRegistered);
    }

    public void OnFrameworkDestroyed()
    {
        PercentEvents.RemoveFractionListener(OnPercentChanged);
        ItemEvents.RemoveOpened(OnItemRegistered);
        sceneObserver.RemoveAction(OnObjectiveStateChanged);
        cubeObserver.RemoveAction(OnCapturePointEvent);
        hudObserver.RemoveAction(OnCapturePercentChanged);
    }

    private void OnObjectiveStateChanged(ref TileState state)
    {
        // Row gives the team used for the colour; for a planted bomb, Column is the countdown
        // length in seconds.
        TeamColor color = GetTeamColor(state.Row);
        switch (state.Kind) {
        case AudioEventKind.BombPlanted:
            // The crystal sits at slot 0 in each view.
            int index = 0;

#region init capture point
            // Every view gets the same setup, and the scale back to one is left to the spawn
            // animation's callback, so the crystal stays at zero scale until that callback runs.
            for (int i = 0; i < views.Count; i++) {
                TargetIndicatorView view = views[i];
                {
                    // start at 0
	                view.SetPercent(TargetType.EqualizerCrystal,
                        index,
                        0);

	                // update texture based on team
	                view.SetColor(TargetType.EqualizerCrystal,
                        index,
                        color);

                    // prepare spawn animation by setting scale to 0
                    view.Scale(TargetType.EqualizerCrystal,
                        index,
                        Vector3.zero);
                    view.SetItemEnabled(TargetType.EqualizerCrystal, 0, true);
                    view.PlaySpawnAnimation(TargetType.EqualizerCrystal,
                        index,
                        color,
                        delegate {
	                        // view is declared inside the loop body, so each callback captures its
	                        // own view rather than the last one.
	                        view.Scale(TargetType.EqualizerCrystal,
                                index,
                                Vector3.one);
                        });
                }
            }
#endregion

            // The countdown runs as its own task, so this handler returns at once.
            TaskRunner.Instance.Run(RunCountdown(state.Column));
            break;
        case AudioEventKind.BombDisarmed:
            // Disarm and detonate play the disappear animation; cancel passes false and plays the
            // explode animation instead.
            ShowObjectiveResult(StringLookup.Lookup(1458815074), false, color, true);
            break;
        case AudioEventKind.BombDetonated:
            ShowObjectiveResult(StringLookup.Lookup(1458815060), false, color, true);
            break;
        case AudioEventKind.BombCancelled:
            ShowObjectiveResult(StringLookup.Lookup(1458815930), false, color, false);
            break;
        }
    }

    private void ShowObjectiveResult(string textKey, bool unused, TeamColor color, bool disappear)
    {
        // Slot 0 holds the crystal and slot 1 the text line: the crystal is hidden, and the text
        // is set, coloured, shown and animated.
        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            if (disappear) {
                view.PlayDisappearAnimation(TargetType.EqualizerCrystal, 0, color);
            }
            else {
                view.PlayExplodeAnimation(TargetType.EqualizerCrystal, 0, color);
            }

            // Setup text to be correct
	        view.SetItemEnabled(TargetType.EqualizerCrystal, 0, false);

	        view.SetText(TargetType.EqualizerCrystal,
	            1,
	            StringTableBase<StringTable>.Instance.GetString(textKey)
	        );

	        view.SetColor(TargetType.EqualizerCrystal, 1, color);
	        view.SetItemEnabled(TargetType.EqualizerCrystal, 1, true);
	        view.PlayAnimation(TargetType.EqualizerCrystal, 1);
        }
    }

    private void OnCapturePercentChanged(ref CompactRecord record)
    {
        // The index is remapped the same way as for capture point events, so percent updates and
        // event updates land on the same slot.
        int displayIndex = ToDisplayIndex(record.index);

        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            // Percent is offset divided by scale. If both are integers this is integer division,
            // which gives only 0 or 1.
            view.SetPercent(TargetType.CapturePoint,
                displayIndex,
                record.offset/record.scale);
        }
    }

    private void OnCapturePointEvent(ref PlayerCubeSlotData data)
    {
        int displayIndex = ToDisplayIndex(data.row);

        // Create starts the bounce; Undamaged, Damaged and BecomeContested stop it; BecomeFriendly
        // does nothing.
        switch (data.slotKind) {
        case CapturePointEventType.Create:
            PlayBounce(displayIndex);
            break;
        case CapturePointEventType.Undamaged:
            StopBounce(displayIndex);
            break;
        case CapturePointEventType.Damaged:
            StopBounce(displayIndex);
            break;
        
        case CapturePointEventType.BecomeContested:
            StopBounce(displayIndex);

            for (int i = 0; i < views.Count; i++) {
                TargetIndicatorView view = views[i];
                // The new colour comes from the team given in level, and it is applied with an
                // animation.
                view.SetColorWithAnimation(TargetType.CapturePoint,
                    displayIndex,
                    GetTeamColor(data.level)
                );
            }

            // Pulse speeds are refreshed for both teams, the one in level and the one in column;
            // UpdatePulseSpeed skips a team of -1.
            UpdatePulseSpeed(data.level);
            UpdatePulseSpeed(data.column);
            break;
        case CapturePointEventType.BecomeFriendly:
            break;
        case CapturePointEventType.MakeInteractive:
            // Sets the pulse speed of the level team's base to 4 directly, instead of counting
            // linked points.
            UpdatePulseSpeed(data.level, 4);

            // The text appears on the crystal's slot 1 only when level is the local group.
            if (TargetStats.IsLocalGroup(data.level)) {
                for (int i = 0; i < views.Count; i++) {
                    TargetIndicatorView view = views[i];
                    view.SetText(TargetType.EqualizerCrystal,
                        1,
                        StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458815907))
                    );

                    view.SetColor(TargetType.EqualizerCrystal, 1, TeamColor.Friendly);
                    view.SetItemEnabled(TargetType.EqualizerCrystal, 1, true);
                    view.PlayAnimation(TargetType.EqualizerCrystal, 1);
                }
            }
            break;
        case CapturePointEventType.RegisterWithSpawnPoint:
            // The world position is looked up with the raw row index, while the view slot uses the
            // remapped index.
            Vector3 spawnPosition = TargetViewLocator.GetGameObject(TargetType.CapturePoint, data.row).transform.position;

            for (int i = 0; i < views.Count; i++) {
                TargetIndicatorView view = views[i];
                view.RegisterItem(TargetType.CapturePoint,
                    displayIndex,
                    Vector3.zero,
                    spawnPosition
                );
            }

            break;
        }
    }

    private void PlayBounce(int index)
    {
        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            view.PlayBounceAnimation(TargetType.CapturePoint, index);
        }
    }

    private void StopBounce(int index)
    {
        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            view.StopBounceAnimation(TargetType.CapturePoint, index);
        }
    }

    private void OnItemRegistered(WeaponTargetData data)
    {
        // For TeamBase the slot is replaced: hasTarget gives 0, and otherwise 1.
        int team_index = data.slot;

        if (data.targetType == TargetType.TeamBase) {
            team_index = data.hasTarget
                ? 0
                : 1;
        }

        Transform target = TargetViewLocator.GetGameObject(data.targetType, data.slot).transform;
        // toOffset is rotated by the target's rotation before being added, turning a local offset
        // into world space; fromOffset is passed as it is.
        Vector3 worldPosition = target.position + target.rotation*data.weaponData.Buffer.toOffset;
        Vector3 center = data.weaponData.Buffer.fromOffset;

        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            view.RegisterItem(data.targetType, team_index, center, worldPosition);

            // A crystal is registered hidden; a BombPlanted event enables it later.
            if (data.targetType == TargetType.EqualizerCrystal) {
                view.SetItemEnabled(data.targetType, 0, false);
            }
        }
    }

    private void OnPercentChanged(TargetType type, int index, float percent, float value)
    {
        // For TeamBase the index arrives as a team number; the local user's team maps to slot 0
        // and any other to 1. For example, with local id 1, index 1 gives 0 and index 0 gives 1.
        if (type == TargetType.TeamBase) {
            index = LocalTeam.GetUserId() == index
                ? 0
                : 1;
        }

        if (type == TargetType.EqualizerCrystal) {
            // Crystal percent is inverted, so 0.25 becomes 0.75.
            percent = 1f - percent;
        }

        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            view.SetPercent(type, index, percent);

            // The group is looked up after index was remapped, so for TeamBase it is asked with 0
            // or 1.
            int group = TargetStats.GetTargetGroup(type, index);

            if (type == TargetType.EqualizerCrystal) {
                TeamColor color = GetTeamColor(group);
                // Hit particles use slot 0 for the local user's group and 1 for any other.
                view.PlayHitParticle(type,
                    group == LocalTeam.GetUserId()
                        ? 0
                        : 1,
                    color);
            }
        }
    }

    private IEnumerator RunCountdown(int secondsLeft)
    {
        // Decrements before showing, so a start of 3 shows 2, 1, 0, one second apart, and a start
        // of 0 or less shows nothing.
        while (secondsLeft > 0) {
            secondsLeft--;

            for (int i = 0; i < views.Count; i++) {
                TargetIndicatorView view = views[i];

                view.SetText(TargetType.EqualizerCrystal,
                    0,
                    string.Format(StringLookup.Lookup(1458815081), secondsLeft)
                );
            }

            yield return new WaitForSecondsEnumerator(1);
        }
    }

    private TeamColor GetTeamColor(int team)
    {
        return team == localTeam.GetUserId()
            ? TeamColor.Friendly
            : TeamColor.Enemy;
    }

    private int ToDisplayIndex(int index)
    {
        // Swaps 0 and 2 only when the local id is 1; index 1 and every other value pass through
        // unchanged. For example, with local id 1, index 0 gives 2.
        if (index == 0 && localTeam.GetUserId() == 1) {
            return 2;
        }

        if (index == 2 && localTeam.GetUserId() == 1) {
            return 0;
        }

        return index;
    }

    private void UpdatePulseSpeed(int team)
    {
        // The early return keeps -1 from being passed to CountLinkedTargets.
        if (team == -1) {
            return;
        }

        // The pulse speed equals the number of capture points linked to that team.
        int linkedTargets = targetStats.CountLinkedTargets(TargetType.CapturePoint, team);
        UpdatePulseSpeed(team, linkedTargets);
    }

    private void UpdatePulseSpeed(int team, int speed)
    {
        // Speed is written to the TeamBase slot: 0 for the local team, and 1 for any other.
        int friendly_team_index = team == localTeam.GetUserId()
            ? 0
            : 1;

        for (int i = 0; i < views.Count; i++) {
            TargetIndicatorView view = views[i];
            view.SetPulseSpeed(TargetType.TeamBase, friendly_team_index, speed);
        }
    }

    AiTeamService targetViewLocator;
    FasterList<TargetIndicatorView> views = new FasterList<TargetIndicatorView>();

    /// <summary>
    /// Subscribes to the three observers at construction, before injection; OnFrameworkDestroyed
    /// removes these subscriptions.
    /// </summary>
    public TargetIndicatorGroup(LocalObserver sceneObserver, CubeChangeObserver cubeObserver, IHudObserver hudObserver) {
        this.sceneObserver = sceneObserver;
        this.cubeObserver = cubeObserver;
        this.hudObserver = hudObserver;
        sceneObserver.AddAction(OnObjectiveStateChanged);
        cubeObserver.AddAction(OnCapturePointEvent);
        hudObserver.AddAction(OnCapturePercentChanged);
    }

    TargetLockTracker targetStats;

    UserStatsProvider localTeam;

    HealthTracker percentEvents;

    PlayerEventHub itemEvents;

    LocalObserver sceneObserver;

    CubeChangeObserver cubeObserver;

    IHudObserver hudObserver;
}
