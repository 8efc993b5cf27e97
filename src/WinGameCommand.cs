/*
 * A command that ends a match as a win. It marks the game state Won, calls ndb(true) on the input
 * service, resumes firing on the match service and sends a PlayerAliveRequest with true. It then
 * builds a win screen object and posts a sound event. A coroutine on the TaskRunner waits for the
 * screen's Animation to stop, then shows the battle stats screen. The injected services that
 * Execute uses must be set before it runs.
 */
using System.Collections;
using System.Diagnostics;
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Factories;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class WinGameCommand : IDispatchableCommand, ICommand
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICommandFactory commandFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker gameSession;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetIdIndex battleService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IGameObjectFactory gameObjects;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GameStateHolder gameStateService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScreenNavigator2 screenNavigator;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CameraController playerInputService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AimTicker matchService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IServiceRequestFactory serviceRequests;

    /// <summary>
    /// Injected by the container; only the setter is reachable from outside the class.
    /// </summary>
    [Svelto.IoC.Inject]
    public ICommandFactory CommandFactory
    {
        private get
        {
            return this.commandFactory;
        }
        set
        {
            this.commandFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetLockTracker GameSession
    {
        private get
        {
            return this.gameSession;
        }
        set
        {
            this.gameSession = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetIdIndex BattleService
    {
        private get
        {
            return this.battleService;
        }
        set
        {
            this.battleService = value;
        }
    }

    [Svelto.IoC.Inject]
    public IGameObjectFactory GameObjects
    {
        private get
        {
            return this.gameObjects;
        }
        set
        {
            this.gameObjects = value;
        }
    }

    [Svelto.IoC.Inject]
    public GameStateHolder GameStateService
    {
        private get
        {
            return this.gameStateService;
        }
        set
        {
            this.gameStateService = value;
        }
    }

    [Svelto.IoC.Inject]
    public ScreenNavigator2 ScreenNavigator
    {
        private get
        {
            return this.screenNavigator;
        }
        set
        {
            this.screenNavigator = value;
        }
    }

    [Svelto.IoC.Inject]
    public CameraController PlayerInputService
    {
        private get
        {
            return this.playerInputService;
        }
        set
        {
            this.playerInputService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal AimTicker MatchService
    {
        private get
        {
            return this.matchService;
        }
        set
        {
            this.matchService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return this.serviceRequests;
        }
        set
        {
            this.serviceRequests = value;
        }
    }

    public void Execute()
    {
        this.GameStateService.Set(GameStateResult.Won);
        this.PlayerInputService.ndb(true);
        this.MatchService.ResumeFiring();
        // No answer is attached, so the result of the request is not observed here.
        IServiceRequest serviceRequest = this.ServiceRequests.Create<PlayerAliveRequest, bool>(true);
        serviceRequest.Execute();
        // Runs last, after the state change and the request have been issued.
        this.PlayWinAnimation();
    }

    private void PlayWinAnimation()
    {
        // Builds the win screen from a looked-up resource name; its Animation component drives the
        // wait below.
        GameObject winScreen = this.GameObjects.Build(StringLookup.Lookup(1458824450));
        Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458824564), Fabric.EventAction.PlaySound);
        // TaskRunner advances the enumerator, so Execute returns before the animation ends.
        TaskRunner.Instance.Run(this.WaitForAnimation(winScreen.GetComponent<Animation>()));
    }

    private IEnumerator WaitForAnimation(Animation animation)
    {
        // Checked before the first yield, so an animation that is not playing goes straight to the
        // stats screen; otherwise the loop yields once per step.
        while (animation.isPlaying)
        {
            yield return null;
        }
        this.ScreenNavigator.ShowScreen(GuiScreens.BattleStatsScreen);
    }
}
