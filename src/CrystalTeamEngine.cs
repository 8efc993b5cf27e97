/*
 * Drives one crystal object through a match's state changes. When a team takes the lead, the
 * crystal rises into view, registers as an EqualizerCrystal target for that team and restores its
 * cubes' health. On a tie, overtime or game end, it sinks out of view and unregisters. Add
 * captures the node and subscribes to the local observer, and Remove clears the node and
 * unsubscribes, so the handlers only run while a node is present. Every transition picks an
 * animator trigger by whether the crystal's team is the local group, then starts a MoveTo
 * coroutine on TaskRunner.
 */
using System;
using System.Diagnostics;
using System.Collections;
using UnityEngine;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.Observer;
using Simulation;
using Simulation.Hardware.Weapons;


internal sealed class CrystalTeamEngine : SingleNodeEngine<ScreenDataNode>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetIdIndex targetingService;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker teamProvider;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IMinimapView effectPlayer;

    /// <summary>
    /// Set only between Add and Remove. MoveTo checks it for null after every frame, so a running
    /// coroutine stops once the node is removed.
    /// </summary>
    private ScreenDataNode node;

    private LocalObserver observer;

    public CrystalTeamEngine(LocalObserver localObserver)
    {
        observer = localObserver;
    }

    /// <summary>
    /// The injected services are used without null checks, so all three must be set before the
    /// first state change arrives.
    /// </summary>
    [Inject]
    public TargetIdIndex TargetingService
    {
        private get
        {
            return targetingService;
        }
        set
        {
            targetingService = value;
        }
    }

    [Inject]
    public TargetLockTracker TeamProvider
    {
        private get
        {
            return teamProvider;
        }
        set
        {
            teamProvider = value;
        }
    }

    [Inject]
    public IMinimapView EffectPlayer
    {
        private get
        {
            return effectPlayer;
        }
        set
        {
            effectPlayer = value;
        }
    }

    protected override void Add(ScreenDataNode screenNode)
    {
        node = screenNode;

        // The rigidbody's position at Add time becomes the shown position, and the hidden one is
        // 20 units lower on y; a start of (0, 5, 0) hides at (0, -15, 0).
        node.Header.activePosition = node.Header.rb.position;
        node.Header.inactivePosition = node.Header.activePosition - new Vector3(0, 20, 0);

        // Snaps there at once without animation, so the crystal stays hidden until a team takes
        // the lead.
        node.Header.rb.position = node.Header.inactivePosition;

        observer.AddAction(OnStateChanged);
    }

    protected override void Remove(ScreenDataNode screenNode)
    {
        node = null;

        observer.RemoveAction(OnStateChanged);
    }

    private void OnStateChanged(ref TileState state)
    {
        switch (state.Kind)
        {
            case AudioEventKind.PREGAME:
                break;
            case AudioEventKind.TEAM_LEADING:
                // ActivateForTeam must run first because it recomputes onMyTeam, which
                // SetRotationLocked then reads.
                ActivateForTeam(state);
                EffectPlayer.SetRotationLocked(node.Footer.onMyTeam);

                break;
            case AudioEventKind.OVERTIME:
            case AudioEventKind.ENDGAME_TIE:
                DeactivateOnDraw(state);
                EffectPlayer.ResetView();

                break;
            case AudioEventKind.ENDGAME:
                DeactivateOnGameEnd(state);
                EffectPlayer.ResetView();

                break;
            case AudioEventKind.POSTGAME:
                break;

        }
    }

    private void DeactivateOnDraw(TileState state)
    {
        string trigger;

        // The trigger is chosen from onMyTeam before that flag is cleared below; with the order
        // reversed, the second trigger would always be picked.
        if (node.Footer.onMyTeam)
        {
            trigger = StringLookup.Lookup(1458815679);
        }
        else
        {
            trigger = StringLookup.Lookup(1458815662);
        }

        String triggerName = trigger;

        node.Icon.animator.SetTrigger(triggerName);

        // Team must be -1 before UpdateTargetRegistration runs, because that method moves the
        // target to whatever Team holds.
        node.Footer.Team = -1;
        node.Footer.onMyTeam = false;

        UpdateTargetRegistration(false);

        var t = TaskRunner.Instance;
        // The move starts from the rigidbody's current position, so an interrupted rise sinks from
        // wherever it stopped, still over 1.33 seconds.
        IEnumerator move = MoveTo(node.Header.inactivePosition, 1.33f);

        t.Run(move);
    }

    /// <summary>
    /// Runs the same sequence as DeactivateOnDraw and differs only in the two animator triggers it
    /// picks from.
    /// </summary>
    private void DeactivateOnGameEnd(TileState state)
    {
        string trigger;

        if (node.Footer.onMyTeam)
        {
            trigger = StringLookup.Lookup(1458815639);
        }
        else
        {
            trigger = StringLookup.Lookup(1458815623);
        }

        String triggerName = trigger;

        node.Icon.animator.SetTrigger(triggerName);

        node.Footer.Team = -1;
        node.Footer.onMyTeam = false;

        UpdateTargetRegistration(false);

        var t = TaskRunner.Instance;
        IEnumerator move = MoveTo(node.Header.inactivePosition, 1.33f);

        t.Run(move);
    }

    private void ActivateForTeam(TileState state)
    {
        // The state's Row is taken as the leading team. onMyTeam is true only when Row equals the
        // local group, and it is set before registration and the trigger choice read it.
        int team = state.Row;

        node.Footer.Team = team;
        node.Footer.onMyTeam = team == TeamProvider.GetLocalGroup();

        // Registers the target first, then refills the health of every object returned by the
        // machine map's GetSelectedObjects.
        UpdateTargetRegistration(true);
        ResetCubes(node.Body.machineMap);

        string trigger;

        if (node.Footer.onMyTeam)
        {
            trigger = StringLookup.Lookup(1458815725);
        }
        else
        {
            trigger = StringLookup.Lookup(1458815705);
        }

        String triggerName = trigger;

        node.Icon.animator.SetTrigger(triggerName);

        var t = TaskRunner.Instance;
        IEnumerator move = MoveTo(node.Header.activePosition, 1.33f);

        t.Run(move);
    }

    private IEnumerator MoveTo(Vector3 destination, float duration)
    {
        Vector3 target = destination;
        float elapsedTime = 0;

        if (node == null) yield break;

        Vector3 currentPos = node.Header.rb.position;

        // elapsedTime grows before the test, so the first sample is already one deltaTime in. With
        // duration 1.33 and steady 0.5 s frames, fractions 0.38 and 0.75 are applied, then 1.5
        // ends the loop and the body is placed exactly at the target.
        while ((elapsedTime += Time.deltaTime) < duration)
        {
            Vector3 pos = Vector3.Lerp(currentPos, target, Mathf.Clamp01(elapsedTime / duration));

            node.Header.rb.MovePosition(pos);

            yield return null;

            // Remove may clear the node while this waits a frame; stopping here keeps the
            // coroutine from touching a removed node.
            if (node == null) yield break;
        }
        
        node.Header.rb.MovePosition(target);
    }

    private void ResetCubes(IVoxelGrid grid)
    {
        var enumerator = grid.GetSelectedObjects().GetEnumerator();

        while(enumerator.MoveNext())
        {
            var cube = enumerator.Current;

            cube.currentHealth = cube.GetMaxHealth();
        }
    }

    private void UpdateTargetRegistration(bool active)
    {
        if (active)
        {
            TargetingService.AddTarget(TargetType.EqualizerCrystal, node.Footer.playerId);
        }
        else 
        {
            TargetingService.RemoveTarget(TargetType.EqualizerCrystal, node.Footer.playerId);
        }

        // Runs for both activation and deactivation, so on deactivation the target is moved to
        // team -1 after it is removed.
        TeamProvider.MoveTarget(TargetType.EqualizerCrystal, node.Footer.playerId, node.Footer.Team);
    }
}
