/*
 * Takes the client from framework initialization to an entered match. After injection it listens
 * for the machine load to finish and for player refreshes. The first load completion unsubscribes
 * itself and runs StartMatch as a coroutine on TaskRunner. StartMatch preloads assets, raises
 * connection events, sends a test-mode check, waits on the startup and connection steps, removes
 * the loading screen, switches mode and finally invokes the simple listeners. Those listeners are
 * one multicast delegate, updated without locks and replaced by a shared no-op when the framework
 * is torn down.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Svelto.Context;
using Svelto.IoC;

internal class MultiplayerStartup : IInitialize, ISimpleEventSource, Svelto.Context.IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ScreenNavigator2 _shortcuts;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlayerEventHub _playerEvents;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker _targetRules;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MachineLoader _frameworkEvents;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Svelto.Command.ICommandFactory _commands;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Svelto.ServiceLayer.IServiceRequestFactory _serviceRequests;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NetworkSessionInfo _session;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IModeSwitcher _levels;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StartupLogger _progress;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SocialChatPresenter _loader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PreloadService _preloader;

	/// <summary>
	/// Starts as an empty delegate, so the list is never null and StartMatch can invoke it without
	/// a check.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action _simpleListeners = delegate
	{
	};

	private bool _loaded;

	private NetworkCommandBootstrapper _bootstrapper;

	/// <summary>
	/// A cached no-op delegate for teardown, created on first use and reused after that.
	/// </summary>
	private static Action s_emptyListener;

	[Inject]
	internal ScreenNavigator2 Shortcuts
	{
		private get
		{
			return _shortcuts;
		}
		set
		{
			_shortcuts = value;
		}
	}

	[Inject]
	internal PlayerEventHub PlayerEvents
	{
		private get
		{
			return _playerEvents;
		}
		set
		{
			_playerEvents = value;
		}
	}

	[Inject]
	internal TargetLockTracker TargetRules
	{
		private get
		{
			return _targetRules;
		}
		set
		{
			_targetRules = value;
		}
	}

	[Inject]
	internal MachineLoader FrameworkEvents
	{
		private get
		{
			return _frameworkEvents;
		}
		set
		{
			_frameworkEvents = value;
		}
	}

	[Inject]
	internal Svelto.Command.ICommandFactory Commands
	{
		private get
		{
			return _commands;
		}
		set
		{
			_commands = value;
		}
	}

	[Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequests
	{
		private get
		{
			return _serviceRequests;
		}
		set
		{
			_serviceRequests = value;
		}
	}

	[Inject]
	internal NetworkSessionInfo Session
	{
		private get
		{
			return _session;
		}
		set
		{
			_session = value;
		}
	}

	[Inject]
	internal IModeSwitcher Levels
	{
		private get
		{
			return _levels;
		}
		set
		{
			_levels = value;
		}
	}

	[Inject]
	internal StartupLogger Progress
	{
		get
		{
			return _progress;
		}
		set
		{
			_progress = value;
		}
	}

	[Inject]
	internal SocialChatPresenter Loader
	{
		private get
		{
			return _loader;
		}
		set
		{
			_loader = value;
		}
	}

	[Inject]
	internal PreloadService Preloader
	{
		private get
		{
			return _preloader;
		}
		set
		{
			_preloader = value;
		}
	}

	/// <summary>
	/// The bootstrapper is kept for OnFrameworkInitialized and StartMatch.
	/// </summary>
	public MultiplayerStartup(NetworkCommandBootstrapper a)
	{
		_bootstrapper = a;
	}

	/// <summary>
	/// Compare-and-swap loop. It builds the combined delegate from the value it just read and
	/// stores it only if the field still holds that value. If another thread changed the field in
	/// between, it takes the new value and repeats the combine.
	/// </summary>
	public void AddSimpleListener(Action a)
	{
		Action action = _simpleListeners;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref _simpleListeners, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Same retry loop as AddSimpleListener, using Delegate.Remove. Removing a delegate that was
	/// never added leaves the list unchanged.
	/// </summary>
	public void RemoveSimpleListener(Action a)
	{
		Action action = _simpleListeners;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref _simpleListeners, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	public void NotifySimpleListeners()
	{
	}

	/// <summary>
	/// The hubs are set by injection and are null before this call, so both listeners are
	/// registered here.
	/// </summary>
	void IInitialize.OnDependenciesInjected()
	{
		FrameworkEvents.AddLoadCompletedListener(OnLoadCompleted);
		PlayerEvents.AddRefreshed(OnRefreshed);
	}

	/// <summary>
	/// Only the load-completed listener is unsubscribed here. Pending simple listeners are dropped
	/// by swapping in the shared no-op rather than null, so a later invocation still has a delegate
	/// to call.
	/// </summary>
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		FrameworkEvents.RemoveLoadCompletedListener(OnLoadCompleted);
		Action action;
		if ((action = s_emptyListener) == null)
		{
			action = (s_emptyListener = DoNothing);
		}
		_simpleListeners = action;
	}

	public virtual void OnFrameworkInitialized()
	{
		_bootstrapper.Initialize();
	}

	/// <summary>
	/// Grants the full shortcut set only when the refreshed entry is the local player's.
	/// </summary>
	private void OnRefreshed(LoadRequest a)
	{
		if (TargetRules.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, a.Id))
		{
			Shortcuts.SetShortCutPolicy(ShortCutMode.AllShortCuts);
		}
	}

	/// <summary>
	/// Unsubscribes first, so a second completion event cannot start the match again.
	/// </summary>
	private void OnLoadCompleted()
	{
		FrameworkEvents.RemoveLoadCompletedListener(OnLoadCompleted);
		_loaded = true;
		if (IsLoaded())
		{
			TaskRunner.Instance.Run(StartMatch);
		}
	}

	/// <summary>
	/// Each yield waits for its step to finish before the next one starts. Connection events are
	/// raised only after preloading, and the loading screen is destroyed only after the connection
	/// check. The test-mode request is started here but not awaited.
	/// </summary>
	private IEnumerator StartMatch()
	{
		yield return PreloadAssets();
		_bootstrapper.RaiseConnectionEvents();
		RequestTestModeCheck();
		yield return Loader.RunStartup();
		yield return Progress.CheckConnection();
		DestroyLoadingScreen();
		Levels.EnterModeFive();
		Levels.EnterModeFive();
		_simpleListeners();
	}

	/// <summary>
	/// Destroys the root of the hierarchy that holds the loading screen, not just the screen's own
	/// object. Does nothing if no loading screen exists.
	/// </summary>
	private void DestroyLoadingScreen()
	{
		MultiplayerLoadingScreen multiplayerLoadingScreen = UnityEngine.Object.FindObjectOfType<MultiplayerLoadingScreen>();
		if (multiplayerLoadingScreen != null)
		{
			UnityEngine.Object.Destroy(multiplayerLoadingScreen.transform.root.gameObject);
		}
	}

	/// <summary>
	/// Virtual so that a subclass can replace or extend the preload step.
	/// </summary>
	protected virtual IEnumerator PreloadAssets()
	{
		yield return Preloader.Preload();
	}

	private bool IsLoaded()
	{
		bool num = true;
		return _loaded == num;
	}

	/// <summary>
	/// Sends a request for the test-mode game key with all three options off. A false answer and a
	/// failed request both show the same dialog, whose action runs ApplySetting.
	/// </summary>
	protected void RequestTestModeCheck()
	{
		IPhotonOperation3 operation = ServiceRequests.Create<IPhotonOperation3>();
		operation.SetGameModeKey(new GameModeKey(GameModeType.TestMode, false, false, false));
		operation.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<bool>(delegate(bool a)
		{
			if (!a)
			{
				ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458820256)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458820246)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), ApplySetting), null, true);
			}
		}, OnTestModeCheckFailed));
		operation.Execute();
	}

	private void OnTestModeCheckFailed(Svelto.ServiceLayer.ServiceBehaviour a)
	{
		ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458820256)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458820246)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), ApplySetting), null, true);
	}

	/// <summary>
	/// Builds a new command from the factory and runs it straight away.
	/// </summary>
	private void ApplySetting()
	{
		ApplySettingCommand command = Commands.Build<ApplySettingCommand>();
		command.Execute();
	}

	private static void DoNothing()
	{
	}
}
