/*
 * Drives a tutorial screen found in the loaded scene and reports its flow and HUD settings to the
 * GUI framework. RunSequence finds the screen, and Advance, Restart, CloseScreen and the sync
 * methods then act on it, so they need it to be set first. RegisterCommands maps PlayMaker node
 * parameter types to logging, completion and enemy spawning. RegisterDataRequests answers whether
 * the target robot was destroyed, using a flag set by the damage callback that is registered at
 * injection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using PlayMaker;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class SimulationTutorialComponent : GuiScreenComponentBase, IComponent, IWaitForFrameworkDestruction, IInitialize, IHudState, MatchService
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private UserStatsProvider rosterService;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SpawnPointProvider spawnPointProvider;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MachineLoader unitRegistry;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HitRegistrar tutorialFlags;
    private SimulationTutorialScreen screen;
    private bool targetDestroyed;
    private bool completed;

    [Inject]
    internal UserStatsProvider RosterService
    {
        get
        {
            UserStatsProvider obj;
            obj = this.rosterService;
            return obj;
        }
        set
        {
            this.rosterService = value;
            return;
        }
    }

    [Inject]
    internal SpawnPointProvider SpawnPointProvider
    {
        private get
        {
            SpawnPointProvider obj;
            obj = this.spawnPointProvider;
            return obj;
        }
        set
        {
            this.spawnPointProvider = value;
            return;
        }
    }

    [Inject]
    internal MachineLoader UnitRegistry
    {
        private get
        {
            MachineLoader obj;
            obj = this.unitRegistry;
            return obj;
        }
        set
        {
            this.unitRegistry = value;
            return;
        }
    }

    [Inject]
    internal HitRegistrar TutorialFlags
    {
        private get
        {
            HitRegistrar obj;
            obj = this.tutorialFlags;
            return obj;
        }
        set
        {
            this.tutorialFlags = value;
            return;
        }
    }

    /// <summary>
    /// Builds the completion command and the spawn commands, so it must be injected before
    /// FinishTutorial or the spawn node runs.
    /// </summary>
    [Inject] internal Svelto.Command.ICommandFactory CommandBuilder { private get; set; }

    public SimulationTutorialComponent(GuiScreenContext context)
        : base(context)
    {
        return;
    }

    /// <summary>
    /// True once SetScreen has received a SimulationTutorialScreen. SetScreen with any other screen
    /// type leaves screen null.
    /// </summary>
    public bool CanAdvance()
    {
        return this.screen != null;
    }

    /// <summary>
    /// Takes the tutorial screen of the loaded map; a map that has none is no tutorial.
    /// </summary>
    public IEnumerator RunSequence()
    {
        this.SetScreen(UnityEngine.Object.FindObjectOfType<SimulationTutorialScreen>());
        yield break;
    }

    /// <summary>
    /// Begins the screen's state machines and shows it.
    /// </summary>
    public void Advance()
    {
        this.ShowScreen(this.screen);
        this.ShowScreen();
    }

    /// <summary>
    /// Clears completion and shows the screen again through the ShowScreen overload that takes a
    /// screen; targetDestroyed is not cleared.
    /// </summary>
    public void Restart()
    {
        this.completed = false;
        this.ShowScreen(this.screen);
    }

    public bool IsComplete()
    {
        return this.completed;
    }

    public void SetOwner(bool value)
    {
        return;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.SimulationTutorialScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        return false;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public bool IsThirdHudVisible()
    {
        return true;
    }

    public ScreenLayer GetScreenLayer()
    {
        return default(ScreenLayer);
    }

    /// <summary>
    /// Shows the screen as a side effect and returns the default result, so screen must be set.
    /// </summary>
    public ScreenResult GetSyncState()
    {
        this.screen.Show();
        return default(ScreenResult);
    }

    /// <summary>
    /// Hides the screen as a side effect and always returns true.
    /// </summary>
    public bool IsOwner()
    {
        this.screen.HideScreen();
        return true;
    }

    public override void SetScreen(TutorialScreenBase tutorialScreen)
    {
        // The as cast leaves screen null for any other screen type.
        this.screen = tutorialScreen as SimulationTutorialScreen;
        return;
    }

    public override bool IsSynced()
    {
        // False when no screen is set; otherwise the screen's own active state.
        return this.screen != null && this.screen.IsActive();
    }

    public override void ShowScreen()
    {
        GuiScreenController.ShowScreen(GuiScreens.SimulationTutorialScreen);
        return;
    }

    public override void OnScreenShown()
    {
        Utility.Console.Log(StringLookup.Lookup(1458826155));
        return;
    }

    public override void OnScreenHidden()
    {
        Utility.Console.Log(StringLookup.Lookup(1458826205));
        return;
    }

    public override void CloseScreen()
    {
        // Hides through the controller, then on the screen itself, so screen must be non-null
        // here.
        GuiScreenController.HideScreen(GuiScreens.SimulationTutorialScreen);
        this.screen.HideScreen();
        return;
    }

    public void LogLaunchTestMode(CommandParametersBase parameters)
    {
        Utility.Console.Log(StringLookup.Lookup(1458825994));
        return;
    }

    /// <summary>
    /// Marks completion before running the completion command, so IsComplete already returns true
    /// while that command executes.
    /// </summary>
    public void FinishTutorial(CommandParametersBase parameters)
    {
        this.completed = true;
        CommandBuilder.Build<TutorialCompletionCommand>().Execute();
        return;
    }

    /// <summary>
    /// Assigns the current flag as the request's result, then executes the request.
    /// </summary>
    private void ReturnTargetDestroyed(IPlayMakerDataRequest request)
    {
        bool flag = this.targetDestroyed;
        request.AssignResults<CheckTargetRobotDestroyedRequestReturn>(new CheckTargetRobotDestroyedRequestReturn(flag));
        request.Execute();
        return;
    }

    /// <summary>
    /// Only exactly 0 remaining health counts as destroyed. Once the flag is true, nothing in this
    /// class sets it back to false.
    /// </summary>
    private void OnTargetDamaged(int targetId, int remainingHealth)
    {
        if (remainingHealth == 0)
        {
            this.targetDestroyed = true;
        }
        return;
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        this.TutorialFlags.AddTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
        return;
    }

    /// <summary>
    /// Drops the screen, so CanAdvance and IsSynced return false afterwards.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.screen = null;
        return;
    }

    /// <summary>
    /// Each call pairs a handler with the node parameter type that triggers it; three of the
    /// handlers only log.
    /// </summary>
    protected override void RegisterCommands(Action<Action<CommandParametersBase>, Type> register)
    {
        register.Invoke(new Action<CommandParametersBase>(this.LogLaunchTestMode), typeof(PlayMaker.Tutorial.LaunchIntoTestModeNodeInputParameters));
        register.Invoke(new Action<CommandParametersBase>(parameters =>
        {
            Utility.Console.Log(StringLookup.Lookup(1458825907));
        }), typeof(PlayMaker.Tutorial.SwitchIntoBuildModeNodeInputParameters));
        register.Invoke(new Action<CommandParametersBase>(parameters =>
        {
            Utility.Console.Log(StringLookup.Lookup(1458825835));
        }), typeof(PlayMaker.Tutorial.ChangeToolModeNodeInputParameters));
        register.Invoke(new Action<CommandParametersBase>(this.FinishTutorial), typeof(PlayMaker.Tutorial.FinishedReachedTutorialNodeInputParameters));
        // Spawns every roster player except the logged-in user at the test-mode enemy spawn point,
        // using that player's loaded machine.
        register.Invoke(new Action<CommandParametersBase>(parameters =>
        {
            List<PlayerRecord> players = this.RosterService.ToList();
            for (int i = 0; i < players.Count; i++)
            {
                PlayerRecord player = players[i];
                if (player.Name != Authentication.User.Instance().Username)
                {
                    SpawningPoint spawnPoint = this.SpawnPointProvider.GetSpawnPoint(SpawnPoints.SpawnPointsType.TestModeEnemy);
                    WeaponSessionData machine = this.UnitRegistry.GetMachine(player.Name);
                    // The centre of mass comes from the body of the first hit entry, so the
                    // machine needs at least one entry.
                    Vector3 centreOfMass = machine.Hits[0].cachedBody.worldCenterOfMass;
                    // Only the player and team ids of the message are used; they go into the
                    // command together with the name, machine and spawn point.
                    PlayerSpawnMessage message = new PlayerSpawnMessage(100, player.Amount, spawnPoint.transform.position, spawnPoint.transform.rotation, player.Name, 0, centreOfMass);
                    SpawnMachineCommand command = CommandBuilder.Build<SpawnMachineCommand>();
                    command.Initialize(message.playerId, message.teamId, player.Name, machine, spawnPoint);
                    command.Execute();
                }
            }
        }), typeof(PlayMaker.Tutorial.SpawnEnemyIntoTestModeNodeParameters));
        return;
    }

    /// <summary>
    /// Only the target-destroyed request is answered.
    /// </summary>
    protected override void RegisterDataRequests(Action<Type, Action<IPlayMakerDataRequest>> register)
    {
        register.Invoke(typeof(PlayMaker.CheckTargetRobotDestroyedRequest), new Action<IPlayMakerDataRequest>(this.ReturnTargetDestroyed));
        return;
    }
}
