/*
 * Presents the custom game screen as a HUD state: it listens to bus events and observer actions,
 * passes changes to the screen as broadcasts, and turns the user's option edits into server config
 * requests. Injection comes first, then OnDependenciesInjected subscribes the handlers and creates
 * gameOptions. BindScreen must then assign the screen before any handler that broadcasts runs.
 * Toggles and confirmed slider values go through AdjustConfigCoroutine, which shows the loading
 * screen while the request runs, reports known failures in a dialog and then refreshes the
 * options. GetSyncState shows the screen and starts refreshing the options, the ownership state
 * and the chat visibility.
 */
using System.Collections;
using Authentication;
using Mothership;
using Mothership.GUI;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.ES.Legacy;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using Utility;

internal sealed class CustomGameScreenPresenter : IHudState, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Null until BindScreen runs. IsSynced checks for null, but the handlers that broadcast to the
	/// screen do not.
	/// </summary>
	private CustomGameScreen screen;

	/// <summary>
	/// Subscription record taken from ServiceBus and filled once in RegisterMessageHandlers.
	/// </summary>
	private EventDispatcher4 eventDispatcher;

	/// <summary>
	/// Created in OnDependenciesInjected and handed to MenuBinder in BindScreen, so injection has
	/// to finish before a screen is bound.
	/// </summary>
	private GameOptionKeys gameOptions;

	[Svelto.IoC.InjectAttribute]
	internal ScreenNavigator ScreenManager { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal Svelto.Command.ICommandFactory CommandFactory { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal LoadingScreenController LoadingScreen { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal IServiceRequestFactory ServiceRequests { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal ClanMessageSource ServiceBus { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal EventDispatcher3 GameModeDispatcher { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal GameModeObservable GameModeChangeDispatcher { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal GameModeObserver GameModeObserver { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal PlayerEventObserver SettingsObserver { private get; set; }

	[Svelto.IoC.InjectAttribute]
	internal CustomGameOptionsBuilder MenuBinder { private get; set; }

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.CustomGameScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	public ScreenLayer GetScreenLayer()
	{
		return default(ScreenLayer);
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	/// <summary>
	/// Runs once after injection. The two observer actions added here are removed again in
	/// OnFrameworkDestroyed.
	/// </summary>
	public void OnDependenciesInjected()
	{
		RegisterMessageHandlers();
		gameOptions = new GameOptionKeys(ServiceRequests);
		SettingsObserver.AddAction(OnSessionJoined);
		GameModeObserver.AddAction(OnGameModeChanged);
	}

	/// <summary>
	/// Removes the observer actions added in OnDependenciesInjected so the observers no longer call
	/// into this presenter.
	/// </summary>
	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		SettingsObserver.RemoveAction(OnSessionJoined);
		GameModeObserver.RemoveAction(OnGameModeChanged);
	}

	private void OnSessionJoined(ref JoinSessionEvent joinEvent)
	{
		RefreshOptions();
	}

	/// <summary>
	/// RefreshOptionData is passed as the success callback and LogRefreshFailed as the failure
	/// callback. Neither one throws on its own path.
	/// </summary>
	private void RefreshOptions()
	{
		gameOptions.WaitForService(RefreshOptionData, LogRefreshFailed);
	}

	private void RegisterMessageHandlers()
	{
		eventDispatcher = ServiceBus.GetRecord();
		// Each config change is logged and then routed by its key. One key broadcasts its value at
		// MidHigh and then clears with Low. A second key broadcasts its value at High. Any other
		// key starts a full option refresh.
		eventDispatcher.Subscribe<CustomGameConfigChangedEvent, TextPair>(delegate(TextPair pair)
		{
			Utility.Console.Log(StringLookup.Lookup(1458709956) + pair.Key + StringLookup.Lookup(1458709787) + pair.Value);
			// This key is the same lookup used as the originator in HandleServerMessage and as the
			// session property read for the mode name in JoinSessionCoroutine.
			if (pair.Key.CompareTo(StringLookup.Lookup(1458756347)) == 0)
			{
				screen.DeepBroadcast(StatusInfo.ResultCode.MidHigh, pair.Value);
				screen.DeepBroadcast(StatusInfo.ResultCode.Low, null);
			}
			else if (pair.Key.CompareTo(StringLookup.Lookup(1458702790)) == 0)
			{
				screen.DeepBroadcast(StatusInfo.ResultCode.High, pair.Value);
			}
			else
			{
				RefreshOptions();
			}
		}, null);
		eventDispatcher.Subscribe<LeaderChangedEvent, string>(OnLeaderChanged, null);
		eventDispatcher.Subscribe<IEventHandler2, KickedFromSessionData>(OnKickedFromSession, null);
	}

	/// <summary>
	/// The leader string is ignored. CheckOwnership fetches the session itself and compares its
	/// host with the local user.
	/// </summary>
	private void OnLeaderChanged(string leader)
	{
		TaskRunner.Instance.Run(CheckOwnership);
	}

	private void OnKickedFromSession(KickedFromSessionData data)
	{
		// The dialog appears only when Flag is false. The screen is hidden and the join event is
		// dispatched in either case.
		if (!data.Flag)
		{
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709907)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709997)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
		}
		// Hides only when the custom game screen is the current one, so a different screen is
		// never closed here.
		if (ScreenManager.GetCurrentScreen() == GuiScreens.CustomGameScreen)
		{
			ScreenManager.HideCurrentScreen(true);
		}
		JoinSessionEvent joinEvent = new JoinSessionEvent(null);
		GameModeDispatcher.Dispatch(ref joinEvent);
	}

	/// <summary>
	/// Clears with a Low broadcast, then sets which options are visible for the new mode. Normal
	/// shows the segment memory option and SuddenDeath shows the elimination time option. For
	/// example, SuddenDeath hides the first and shows the second. MenuOptionsVisibilityChanged runs
	/// last, after both options are set.
	/// </summary>
	private void OnGameModeChanged(ref GameModeType gameMode)
	{
		Utility.Console.Log(StringLookup.Lookup(1458709779));
		screen.DeepBroadcast(StatusInfo.ResultCode.Low, null);
		Utility.Console.Log(StringLookup.Lookup(1458709837));
		if (gameMode == GameModeType.Normal)
		{
			screen.DeepBroadcastGenericMessage(MessageType.Show, GameOptionKeys.OptionEnum.CaptureSegmentMemoryYesNo.ToString(), null);
		}
		else
		{
			screen.DeepBroadcastGenericMessage(MessageType.Hide, GameOptionKeys.OptionEnum.CaptureSegmentMemoryYesNo.ToString(), null);
		}
		if (gameMode == GameModeType.SuddenDeath)
		{
			screen.DeepBroadcastGenericMessage(MessageType.Show, GameOptionKeys.OptionEnum.CaptureEliminationTimeValue.ToString(), null);
		}
		else
		{
			screen.DeepBroadcastGenericMessage(MessageType.Hide, GameOptionKeys.OptionEnum.CaptureEliminationTimeValue.ToString(), null);
		}
		screen.MenuOptionsVisibilityChanged();
	}

	public void SetOwner(bool value)
	{
	}

	public bool IsSynced()
	{
		// True only once a screen has been bound and that screen reports itself active.
		return screen != null && screen.IsActive();
	}

	/// <summary>
	/// Shows the screen and starts its refresh. The ScreenResult returned is always the default
	/// value.
	/// </summary>
	public ScreenResult GetSyncState()
	{
		screen.Show();
		RefreshScreen();
		return default(ScreenResult);
	}

	private void RefreshScreen()
	{
		// The Highest and Low broadcasts are sent right away. The option, ownership and chat
		// updates finish later on the task runner.
		screen.DeepBroadcast(StatusInfo.ResultCode.Highest, null);
		screen.DeepBroadcast(StatusInfo.ResultCode.Low, null);
		RefreshOptions();
		TaskRunner.Instance.Run(CheckOwnership);
		TaskRunner.Instance.Run(UpdateChatVisibility);
	}

	private System.Collections.IEnumerator UpdateChatVisibility()
	{
		// The chat decoration is updated only when the settings request succeeds. On failure the
		// screen is left as it is.
		TaskService<FlagPair> chatTask = new TaskService<FlagPair>(ServiceRequests.Create<SettingsRequest>());
		yield return chatTask;
		if (chatTask.succeeded)
		{
			screen.SetChatDecorationVisible(chatTask.result.IsVisible);
		}
	}

	private System.Collections.IEnumerator CheckOwnership()
	{
		CustomGameSessionRequest requestService = ServiceRequests.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> requestTask = new TaskService<GameSessionSnapshot>(requestService);
		// Here the task is executed and isDone is polled once per frame, while the other
		// coroutines yield the task or a TaskWaitSequence instead.
		requestTask.Execute();
		while (!requestTask.isDone)
		{
			yield return null;
		}
		if (requestTask.succeeded)
		{
			GameSessionSnapshot snapshot = requestTask.result;
			// The host name is broadcast at Lowest before the comparison, whatever the result.
			screen.DeepBroadcast(StatusInfo.ResultCode.Lowest, snapshot.session.hostName);
			// Only the player whose username matches the host name gets Enable. Every other player
			// gets Disable.
			if (snapshot.session.hostName.CompareTo(Authentication.User.Instance().Username) != 0)
			{
				screen.DeepBroadcastGenericMessage(MessageType.Disable, string.Empty, null);
			}
			else
			{
				screen.DeepBroadcastGenericMessage(MessageType.Enable, string.Empty, null);
			}
		}
	}

	public bool IsOwner()
	{
		screen.Hide();
		return true;
	}

	/// <summary>
	/// Originator must name an OptionEnum member, or Enum.Parse throws. Ticks and clears go to
	/// ApplyToggle. A slider drag only updates a label, and only a confirmed slider value reaches
	/// the server.
	/// </summary>
	public void HandleComponentMessage(GenericComponentMessage message)
	{
		if (message.Message == MessageType.TickBoxSet)
		{
			GameOptionKeys.OptionEnum optionEnum = (GameOptionKeys.OptionEnum)System.Enum.Parse(typeof(GameOptionKeys.OptionEnum), message.Originator);
			ApplyToggle(optionEnum, enabled: true);
		}
		if (message.Message == MessageType.TickBoxCleared)
		{
			GameOptionKeys.OptionEnum optionEnum2 = (GameOptionKeys.OptionEnum)System.Enum.Parse(typeof(GameOptionKeys.OptionEnum), message.Originator);
			ApplyToggle(optionEnum2, enabled: false);
		}
		if (message.Message == MessageType.SliderValueAdjusting)
		{
			GameOptionKeys.OptionEnum option = (GameOptionKeys.OptionEnum)System.Enum.Parse(typeof(GameOptionKeys.OptionEnum), message.Originator);
			// Data must be a FloatDataContainer. Any other type makes the as-cast yield null, and
			// UnpackData then throws NullReferenceException.
			float sliderValue = (message.Data as FloatDataContainer).UnpackData<float>();
			// The raw slider float is turned into the integer option value by gameOptions.hig, and
			// that integer is formatted for display.
			int num = gameOptions.hig(option, sliderValue);
			string text = OptionCatalog.FormatValue<string>(option, num);
			GenericDataContainer data = new GenericDataContainer(text);
			// The formatted text goes to the element named by the originator plus a looked-up
			// suffix, not to the slider itself.
			screen.DeepBroadcastGenericMessage(MessageType.SetData, message.Originator + StringLookup.Lookup(1458708828), data);
		}
		// Every message type other than a confirmed slider value stops here.
		if (message.Message != MessageType.SliderValueConfirmed)
		{
			return;
		}
		GameOptionKeys.OptionEnum optionEnum3 = (GameOptionKeys.OptionEnum)System.Enum.Parse(typeof(GameOptionKeys.OptionEnum), message.Originator);
		float sliderValue2 = (message.Data as FloatDataContainer).UnpackData<float>();
		int value = gameOptions.hig(optionEnum3, sliderValue2);
		ApplySliderValue(optionEnum3, value);
	}

	/// <summary>
	/// The four yes/no options are left to ApplyToggle and send nothing here. Any other option
	/// sends its integer as text under the name at its enum index. For example, an option with enum
	/// value 3 uses OptionCatalog.Options[3].Name.
	/// </summary>
	private void ApplySliderValue(GameOptionKeys.OptionEnum option, int value)
	{
		switch (option)
		{
			default:
			{
				string optionName = OptionCatalog.Options[(int)option].Name;
				TaskRunner.Instance.Run(AdjustConfigCoroutine(value.ToString(), optionName));
				break;
			}
			case GameOptionKeys.OptionEnum.HealthRegenYesNo:
			case GameOptionKeys.OptionEnum.CaptureSegmentMemoryYesNo:
			case GameOptionKeys.OptionEnum.BaseShieldsGoDownYesNo:
			case GameOptionKeys.OptionEnum.PointsMultipliedByKillStreakOnOff:
				break;
		}
	}

	/// <summary>
	/// The bool is sent as "True" or "False" under a fixed name for each option. Options not listed
	/// here are ignored.
	/// </summary>
	private void ApplyToggle(GameOptionKeys.OptionEnum option, bool enabled)
	{
		string text = enabled.ToString();
		switch (option)
		{
			case GameOptionKeys.OptionEnum.HealthRegenYesNo:
				TaskRunner.Instance.Run(AdjustConfigCoroutine(text, StringLookup.Lookup(1458708814)));
				break;
			case GameOptionKeys.OptionEnum.BaseShieldsGoDownYesNo:
				TaskRunner.Instance.Run(AdjustConfigCoroutine(text, StringLookup.Lookup(1458708637)));
				break;
			case GameOptionKeys.OptionEnum.CaptureSegmentMemoryYesNo:
				TaskRunner.Instance.Run(AdjustConfigCoroutine(text, StringLookup.Lookup(1458708656)));
				break;
			case GameOptionKeys.OptionEnum.PointsMultipliedByKillStreakOnOff:
				TaskRunner.Instance.Run(AdjustConfigCoroutine(text, StringLookup.Lookup(1458708500)));
				break;
		}
	}

	/// <summary>
	/// A Medium status starts a session update that uses the detail text as the mode name under the
	/// mode key. A Mid status sends the detail text as a config value under the other key.
	/// </summary>
	public void HandleServerMessage(StatusInfo message)
	{
		if (message.Code() == StatusInfo.ResultCode.Medium)
		{
			TaskRunner.Instance.Run(SendSessionStartCoroutine(message.GetDetailText(), StringLookup.Lookup(1458756347)));
		}
		if (message.Code() == StatusInfo.ResultCode.Mid)
		{
			TaskRunner.Instance.Run(AdjustConfigCoroutine(message.GetDetailText(), StringLookup.Lookup(1458702790)));
		}
	}

	/// <summary>
	/// First sends the config and waits for it. Then it clears the session request cache and
	/// fetches the session behind the loading screen. Only when the originator is the mode key is
	/// the name parsed as a case-sensitive GameModeType and dispatched. A name that is not a member
	/// makes Enum.Parse throw.
	/// </summary>
	public System.Collections.IEnumerator SendSessionStartCoroutine(string gameModeName, string originator)
	{
		yield return AdjustConfigCoroutine(gameModeName, originator);
		LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		CustomGameSessionRequest sessionRequest = ServiceRequests.Create<CustomGameSessionRequest>();
		sessionRequest.ClearCache();
		TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
		yield return new TaskWaitSequence(sessionTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		screen.DeepBroadcast(StatusInfo.ResultCode.Low, null);
		if (originator == StringLookup.Lookup(1458756347))
		{
			GameModeType data = (GameModeType)System.Enum.Parse(typeof(GameModeType), gameModeName, false);
			GameModeChangeDispatcher.Dispatch(ref data);
		}
	}

	/// <summary>
	/// Shows the loading screen, sends the option name and value, and waits for the result. An
	/// unapproved map shows one dialog. The four "not been set" results share another dialog. Any
	/// other result, success included, shows nothing. The options are refreshed in every case.
	/// </summary>
	public System.Collections.IEnumerator AdjustConfigCoroutine(string value, string optionName)
	{
		LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		Utility.Console.Log(StringLookup.Lookup(1458709170) + optionName + StringLookup.Lookup(1458709144) + value);
		IAdjustCustomGameConfigRequest adjustRequest = ServiceRequests.Create<IAdjustCustomGameConfigRequest>();
		adjustRequest.Inject(new Services.Web.AdjustCustomGameConfigRequestDependancy(optionName, value));
		TaskService<AdjustCustomGameConfigResult> adjustTask = new TaskService<AdjustCustomGameConfigResult>(adjustRequest);
		yield return new TaskWaitSequence(adjustTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		AdjustCustomGameConfigResult adjustResult = adjustTask.result;
		switch (adjustResult)
		{
			case AdjustCustomGameConfigResult.AdjustFailDueToMapHasNotYetBeenApproved:
				ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709140)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709216)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
				break;
			case AdjustCustomGameConfigResult.AdjustFailDueToMapHasNotBeenSet:
			case AdjustCustomGameConfigResult.AdjustFailDueToModeHasNotBeenSet:
			case AdjustCustomGameConfigResult.AdjustFailDueToPvEDifficultHasNotBeenSet:
			case AdjustCustomGameConfigResult.AdjustFailDueToPvEMonsterSetHasNotBeenSet:
				ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709140)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458709042)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
				break;
		}
		RefreshOptions();
	}

	/// <summary>
	/// Runs four requests in order: the max player count for Normal, the allowed maps, a fresh
	/// session fetch, and setting the group to Ready. The Ready request is sent whatever the
	/// session outcome was.
	/// </summary>
	public System.Collections.IEnumerator JoinSessionCoroutine()
	{
		LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		MaxPlayerCountRequest joinPrepRequest = ServiceRequests.Create<MaxPlayerCountRequest>();
		joinPrepRequest.Inject(GameModeType.Normal);
		TaskService<int> joinPrepTask = new TaskService<int>(joinPrepRequest);
		yield return new TaskWaitSequence(joinPrepTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		AllowedMapsRequest mapsRequest = ServiceRequests.Create<AllowedMapsRequest>();
		TaskService<Services.Web.CustomGamesAllowedMapsData> mapsTask = new TaskService<Services.Web.CustomGamesAllowedMapsData>(mapsRequest);
		yield return new TaskWaitSequence(mapsTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		CustomGameSessionRequest sessionRequest = ServiceRequests.Create<CustomGameSessionRequest>();
		sessionRequest.ClearCache();
		TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
		yield return new TaskWaitSequence(sessionTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		if (sessionTask.succeeded)
		{
			// Waits for gameOptions before the snapshot is read and the mode is dispatched.
			yield return gameOptions.WaitForService();
			GameSessionSnapshot snapshot = sessionTask.result;
			// Only a retrieved session dispatches its mode. An invited-only response is just
			// logged, and any other response does nothing here.
			if (snapshot.sessionResponse == Services.Web.Photon.CustomGameSessionRetrieveResponse.SessionRetrieved)
			{
				Utility.Console.Log(StringLookup.Lookup(1458708994) + snapshot.session.roomName);
				// The mode name is read from the session properties under the same key used for
				// mode config events. Enum.Parse throws if the name is not a GameModeType member.
				string modeName = sessionTask.result.session.properties[StringLookup.Lookup(1458756347)];
				GameModeType data = (GameModeType)System.Enum.Parse(typeof(GameModeType), modeName);
				GameModeChangeDispatcher.Dispatch(ref data);
			}
			else if (snapshot.sessionResponse == Services.Web.Photon.CustomGameSessionRetrieveResponse.PlayerIsInvitedOnly)
			{
				Utility.Console.Log(StringLookup.Lookup(1458709084));
			}
		}
		LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		SetGroupStateRequest readyRequest = ServiceRequests.Create<SetGroupStateRequest>();
		readyRequest.Inject(GroupState.Ready);
		TaskService readyTask = new TaskService(readyRequest);
		yield return new TaskWaitSequence(readyTask, delegate
		{
			LoadingScreen.Show(StringLookup.Lookup(1458709325), false);
		}, delegate
		{
			LoadingScreen.Hide(StringLookup.Lookup(1458709325));
		}).GetEnumerator();
		LoadingScreen.Hide(StringLookup.Lookup(1458709325));
	}

	/// <summary>
	/// Must run after OnDependenciesInjected because MenuBinder is given gameOptions, which is
	/// created there.
	/// </summary>
	public void BindScreen(CustomGameScreen customGameScreen)
	{
		screen = customGameScreen;
		MenuBinder.Build(screen, gameOptions);
		screen.ScrollView.ResetPosition();
	}

	internal void OpenCustomGamesBuilder()
	{
		CommandFactory.Build<InitializeSessionCommand>().Execute();
	}

	internal void OpenMapsBuilder()
	{
		CommandFactory.Build<JoinBattleCommand>().Execute();
	}

	internal void CloseScreen()
	{
		ScreenManager.HideCurrentScreen(true);
	}

	/// <summary>
	/// Acts only while the custom game screen is current. It hides that screen first, then shows
	/// the play screen.
	/// </summary>
	public void ReturnToPlayScreen()
	{
		if (ScreenManager.GetCurrentScreen() == GuiScreens.CustomGameScreen)
		{
			ScreenManager.HideCurrentScreen(true);
			ScreenManager.ShowScreen(GuiScreens.PlayScreen);
		}
	}

	/// <summary>
	/// Broadcasts RefreshData across the screen with an empty originator.
	/// </summary>
	private void RefreshOptionData()
	{
		screen.DeepBroadcastGenericMessage(MessageType.RefreshData, string.Empty, null);
	}

	private static void LogRefreshFailed(ServiceBehaviour behaviour)
	{
		Utility.Console.Log(StringLookup.Lookup(1458709759));
	}
}
