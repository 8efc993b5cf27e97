/*
 * Runs the multiplayer loading screen from injection until the lobby can be used. Injection adds
 * load and spawn listeners that only set flags. Once the framework is initialized, a TaskRunner
 * coroutine builds the screen, polls those flags and the player list view, then waits in turn for
 * preload, player readiness, startup and a ready notification. It then destroys the screen,
 * switches modes and shortcut policy, checks the connection and raises OnLoadingFinished for
 * listeners added through AddSimpleListener. Destruction removes the load listener and destroys
 * any screen still present.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal class MultiplayerLobbyLoader : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction, IInitialize, ISimpleEventSource
{
	[Inject]
	public LobbyCountdownTicker LobbyState
	{
		private get;
	set; }

	[Inject]
	public IModeSwitcher GuiScreenServiceProperty
	{
		private get;
	set; }

	[Inject]
	public MachineLoader FrameworkEvents
	{
		private get;
	set; }

	[Inject]
	public IContainer Container
	{
		private get;
	set; }

	[Inject]
	public IGameObjectFactory GameObjectFactory
	{
		get;
	set; }

	[Inject]
	public ScreenNavigator2 ShortCutServiceProperty
	{
		private get;
	set; }

	[Inject]
	public ICommandFactory CommandFactory
	{
		private get;
	set; }

	[Inject]
	public MachineSpawner ConnectionWaiterProperty
	{
		private get;
	set; }

	[Inject]
	public ScoreTrackerBase LobbyPlayerServiceProperty
	{
		private get;
	set; }

	[Inject]
	internal StartupLogger ZoneLoaderProperty
	{
		get;
	set; }

	[Inject]
	internal SocialChatPresenter TimerServiceProperty
	{
		private get;
	set; }

	[Inject]
	internal PreloadService ScreenTransitionsProperty
	{
		private get;
	set; }

	private bool machineLoaded;

	private bool machineSpawned;

	/// <summary>
	/// Set by NotifySimpleListeners; the coroutine keeps the loading screen until this is true.
	/// </summary>
	private bool readyNotified;

	private GameObject loadingScreen;

	/// <summary>
	/// Starts with an empty handler, so raising it does not throw a null reference when no listener
	/// has been added.
	/// </summary>
	private event Action OnLoadingFinished = () => { };

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		TaskRunner.Instance.Run((Func<IEnumerator>)WaitForLoadingFinished);
	}

	void IInitialize.OnDependenciesInjected()
	{
		GuiScreenServiceProperty.EnterModeThree();
		FrameworkEvents.AddLoadCompletedListener(OnMachineLoaded);
		// The spawn listener is added only in normal modes, matching AreRequiredComponentsLoaded,
		// which requires machineSpawned only in those modes.
		if (GameModeChecks.IsNormalMode(WorldSwitchController.GetGameMode()))
		{
			ConnectionWaiterProperty.AddLoadedListener(OnMachineSpawned);
		}
		// The screen object is looked up here, before the coroutine calls BuildLoadingScreen, and
		// the coroutine later searches it for the player list view.
		loadingScreen = UnityEngine.Object.FindObjectOfType<MultiplayerLoadingScreen>().gameObject;
	}

	public void NotifySimpleListeners()
	{
		readyNotified = true;
	}

	private void OnMachineSpawned()
	{
		machineSpawned = true;
	}

	private void OnMachineLoaded()
	{
		machineLoaded = true;
	}

	public void AddSimpleListener(Action action)
	{
		this.OnLoadingFinished += action;
	}

	public void RemoveSimpleListener(Action action)
	{
		this.OnLoadingFinished -= action;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		FrameworkEvents.RemoveLoadCompletedListener(OnMachineLoaded);
		if (null != loadingScreen)
		{
			DeactivateLoadingScreen();
		}
	}

	public virtual void BuildLoadingScreen()
	{
		GameObjectFactory.Build(StringLookup.Lookup(1458820424));
	}

	private bool AreRequiredComponentsLoaded(Battle.LobbyPlayerListView lobbyPlayerListView)
	{
		// Example: in a non-normal mode with machineLoaded true and machineSpawned false, the
		// result is whatever lobbyPlayerListView.IsOpen() returns.
		if (machineLoaded && (!GameModeChecks.IsNormalMode(WorldSwitchController.GetGameMode()) || machineSpawned))
		{
			return lobbyPlayerListView.IsOpen();
		}
		return false;
	}

	private void DeactivateLoadingScreen()
	{
		// Destroys the whole root hierarchy, not just the screen object, and clears the field so
		// the destruction handler skips it.
		UnityEngine.Object.Destroy(loadingScreen.transform.root.gameObject);
		loadingScreen = null;
	}

	private IEnumerator WaitForLoadingFinished()
	{
		Utility.Console.Log("Still waiting on required GameObject components...");
		BuildLoadingScreen();
		ShortCutServiceProperty.SetShortCutPolicy(ShortCutMode.OnlyEsc);
		Battle.LobbyPlayerListView lobbyPlayerListView = loadingScreen.GetComponentInChildren<Battle.LobbyPlayerListView>();
		Container.Inject(lobbyPlayerListView);
		Utility.Console.Log("Gui Timer interface components loaded.");
		// Each wait loop yields one frame per check, so the coroutine resumes every frame until
		// its condition holds.
		while (!AreRequiredComponentsLoaded(lobbyPlayerListView))
		{
			yield return null;
		}
		GuiScreenServiceProperty.EnterModeFour();
		CommandFactory.Build<RequestLoadingProgressCommand>().Execute();
		Utility.Console.Log("All required GameObject components have been loaded...");
		Utility.Console.Log("Waiting for level loading to finish...");
		yield return ScreenTransitionsProperty.WaitForPreload();
		Utility.Console.Log("Level is loaded...");
		while (!LobbyPlayerServiceProperty.IsReady())
		{
			yield return null;
		}
		CommandFactory.Build<BroadcastLoadingProgressCommand>().WithProgress(new PlayerScoreData(1f)).Execute();
		yield return TimerServiceProperty.RunStartup();
		Utility.Console.Log(StringLookup.Lookup(1458820462));
		CommandFactory.Build<LoadingCompleteCommand>().Execute();
		while (!readyNotified)
		{
			yield return null;
		}
		DeactivateLoadingScreen();
		GuiScreenServiceProperty.EnterModeFour();
		while (!LobbyState.IsTestMode())
		{
			yield return null;
		}
		GuiScreenServiceProperty.EnterModeSix();
		ShortCutServiceProperty.SetShortCutPolicy(ShortCutMode.AllShortCuts);
		yield return ZoneLoaderProperty.CheckConnection();
		this.OnLoadingFinished();
	}
}
