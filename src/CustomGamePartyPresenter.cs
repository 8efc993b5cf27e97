/*
 * Drives a custom-game party panel. It reacts to screen changes, game-mode changes, party events
 * from a dispatcher, and messages sent up from the view through OnPartyMessageReceived. Each
 * reaction starts coroutines on TaskRunner that send service requests (session snapshot, game
 * mode, slot switch, kick, invite, start or join). The results go back to the view as small marker
 * objects through DeepBroadcast or Broadcast. RefreshForCurrentScreen is the central switch: the
 * current GuiScreens value decides which panels show and which refresh coroutines run. SetView
 * must run before any callback fires, and SetRosters before a move message arrives, because both
 * fields are used without null checks.
 */
using System;
using System.Collections;
using Mothership.GUI.CustomGames;
using Services.Web.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Gets its injected services before OnDependenciesInjected runs. OnFrameworkInitialized is only
/// called if RegisterFrameworkListener was first given a notifier.
/// </summary>
internal sealed class CustomGamePartyPresenter : IInitialize, IWaitForFrameworkInitialization
{
	/// <summary>
	/// The team rosters serve only to turn the slot indices in a RetryPolicy move message into
	/// player names. They stay null until SetRosters is called.
	/// </summary>
	private CustomGameTeamPresenter _firstTeam;
	private CustomGameTeamPresenter _secondTeam;
	private CustomGamePartyGUIView _view;
	/// <summary>
	/// Taken from SubscriberProvider once, in SubscribeToPartyMessages, and it keeps the four party
	/// subscriptions made there.
	/// </summary>
	private EventDispatcher4 _messageDispatcher;

	[Inject]
	internal GuiScreenService ScreenModel { private get; set; }
	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }
	[Inject]
	internal LoadingScreenController BusyIndicator { private get; set; }
	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }
	[Inject]
	internal ClanMessageSource SubscriberProvider { private get; set; }
	[Inject]
	internal ServiceContext RequestHost { private get; set; }
	[Inject]
	internal EventDispatcher3 ActionDispatcher { private get; set; }
	[Inject]
	internal GameModeObserver GameModeObserverHost { private get; set; }

	/// <summary>
	/// By this point the injected properties are set, but _view may not be. That is acceptable only
	/// because the registered handlers touch _view when they are invoked, not when they are
	/// registered.
	/// </summary>
	public void OnDependenciesInjected()
	{
		ScreenModel.AddScreenChanged(OnScreenChanged);
		GameModeObserverHost.AddAction(OnGameModeChanged);
		SubscribeToPartyMessages();
	}

	/// <summary>
	/// A game-mode change forces a refresh, so the session snapshot request clears its cache
	/// instead of reusing an older result.
	/// </summary>
	private void OnGameModeChanged(ref GameModeType mode)
	{
		RefreshForCurrentScreen(true);
	}

	public void SetRosters(CustomGameTeamPresenter firstTeam, CustomGameTeamPresenter secondTeam)
	{
		_firstTeam = firstTeam;
		_secondTeam = secondTeam;
	}

	private void SubscribeToPartyMessages()
	{
		_messageDispatcher = SubscriberProvider.GetRecord();
		// When a game is created, this plays a sound on the view's object. It then broadcasts the
		// lobby id and limits as a ResourceReference, followed by an EmptyMarker2, and refreshes
		// without clearing caches.
		_messageDispatcher.Subscribe<GameCreatedEvent, LobbyEntry>(entry =>
		{
			Utility.Console.Log(StringLookup.Lookup(1458714663));
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[141], Fabric.EventAction.PlaySound, null, _view.gameObject);
			ResourceReference reference = new ResourceReference(entry.lobbyId, entry.limits);
			EmptyMarker2 marker = new EmptyMarker2();
			_view.DeepBroadcast<ResourceReference>(reference);
			_view.DeepBroadcast<EmptyMarker2>(marker);
			RefreshForCurrentScreen(false);
		}, null);
		_messageDispatcher.Subscribe<GameNameChangedEvent, string>(OnGameNameChanged, null);
		_messageDispatcher.Subscribe<IEventHandler2, KickedFromSessionData>(OnKickedFromSession, null);
		_messageDispatcher.Subscribe<LeaderChangedEvent, string>(OnLeaderChanged, null);
	}

	private void OnLeaderChanged(string leaderName)
	{
		UpdateLeaderState(leaderName);
	}

	/// <summary>
	/// Public coroutine that reloads the game mode with the cache cleared. The task is passed to
	/// TaskWaitSequence together with the show and hide actions for the busy indicator, under one
	/// shared key. It broadcasts only when the task succeeded and the primary code is Success. On
	/// any failure the view is left untouched, unlike LoadGameModeData.
	/// </summary>
	public IEnumerator SyncPartyState()
	{
		BusyIndicator.Show(StringLookup.Lookup(1458714884), false);
		GameModeRequest2 gameModeRequest = RequestFactory.Create<GameModeRequest2>();
		gameModeRequest.ClearCache();
		TaskService<ItemSlot> gameModeTask = new TaskService<ItemSlot>(gameModeRequest);
		yield return new TaskWaitSequence(gameModeTask,
			() => BusyIndicator.Show(StringLookup.Lookup(1458714884), false),
			() => BusyIndicator.Hide(StringLookup.Lookup(1458714884))).GetEnumerator();

		// This hide runs after the wait whatever the outcome, so a failed request does not leave
		// the indicator showing.
		BusyIndicator.Hide(StringLookup.Lookup(1458714884));
		if (gameModeTask.succeeded && gameModeTask.result.Primary == GameModeResultCode.Success)
		{
			FlagCountMessage limits = gameModeTask.result.Secondary.Limit;
			string lobbyId = gameModeTask.result.Secondary.Title;
			Utility.Console.Log(StringLookup.Lookup(1458714986));
			ResourceReference reference = new ResourceReference(lobbyId, limits);
			_view.DeepBroadcast<ResourceReference>(reference);
			EmptyMarker2 marker = new EmptyMarker2();
			_view.DeepBroadcast<EmptyMarker2>(marker);
		}
	}

	/// <summary>
	/// Passing the local user's own name makes the check in UpdateLeaderState true. The
	/// drag-and-drop text is therefore enabled unless the screen is BattleCountdown, and
	/// BoolFlag(true) is broadcast. FallbackSource follows. The sound here is posted with no target
	/// object.
	/// </summary>
	private void OnKickedFromSession(KickedFromSessionData data)
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], Fabric.EventAction.PlaySound, null, null);
		UpdateLeaderState(Authentication.User.Instance().Username);
		FallbackSource fallback = new FallbackSource();
		_view.DeepBroadcast<FallbackSource>(fallback);
	}

	private void OnGameNameChanged(string gameName)
	{
		Utility.Console.Log(StringLookup.Lookup(1458714731) + gameName);
		RefreshForCurrentScreen(true);
	}

	public void RegisterFrameworkListener(IContextNotifer notifier)
	{
		notifier.AddFrameworkInitializationListener(this);
	}

	public void SetView(CustomGamePartyGUIView view)
	{
		_view = view;
	}

	/// <summary>
	/// Uses _view directly, so SetView has to be called before the framework finishes initializing.
	/// </summary>
	public void OnFrameworkInitialized()
	{
		_view.BuildSignal();
	}

	/// <summary>
	/// forceRefresh reaches RefreshPartyPanel on Garage, BattleCountdown and BuildMode, and the
	/// PlayStyleSetupRoutine call on CustomGameScreen. Each screen can start several coroutines
	/// with no ordering between them. Their view updates can therefore land in any order.
	/// </summary>
	private void RefreshForCurrentScreen(bool forceRefresh)
	{
		switch (ScreenModel.GetCurrentScreen())
		{
			// On the custom game screen the teams panel is shown straight away. Style and waiting
			// state follow when their requests finish.
			case GuiScreens.CustomGameScreen:
				TaskRunner.Instance.Run(PlayStyleSetupRoutine(forceRefresh));
				_view.ShowTeamsPanel();
				_view.DeepBroadcast<DefaultPlaceholder>(new DefaultPlaceholder());
				_view.DeepBroadcast<FallbackSource>(new FallbackSource());
				TaskRunner.Instance.Run(UpdateWaitingIndicator());
				break;
			// Garage and BuildMode both reload game-mode data. Only Garage also broadcasts
			// ArenaBootstrapHelper.
			case GuiScreens.Garage:
				TaskRunner.Instance.Run(ApplyPartyStyle());
				_view.DeepBroadcast<ArenaBootstrapHelper>(new ArenaBootstrapHelper());
				TaskRunner.Instance.Run(LoadGameModeData());
				TaskRunner.Instance.Run(RefreshPartyPanel(forceRefresh));
				break;
			// During the countdown the style and party panel are refreshed, but game-mode data is
			// not reloaded.
			case GuiScreens.BattleCountdown:
				TaskRunner.Instance.Run(ApplyPartyStyle());
				TaskRunner.Instance.Run(RefreshPartyPanel(forceRefresh));
				break;
			case GuiScreens.BuildMode:
				TaskRunner.Instance.Run(ApplyPartyStyle());
				TaskRunner.Instance.Run(LoadGameModeData());
				TaskRunner.Instance.Run(RefreshPartyPanel(forceRefresh));
				break;
			// Every other screen hides the teams panel and resets the view with the two marker
			// broadcasts, without sending any request.
			default:
				_view.HideTeamsPanel();
				_view.DeepBroadcast<ArenaBootstrapHelper>(new ArenaBootstrapHelper());
				_view.DeepBroadcast<FallbackSource>(new FallbackSource());
				break;
		}
	}

	/// <summary>
	/// Reloads the game mode without a busy indicator. A successful task whose primary code is not
	/// Success broadcasts FallbackSource. A failed task changes nothing.
	/// </summary>
	private IEnumerator LoadGameModeData()
	{
		GameModeRequest2 gameModeRequest = RequestFactory.Create<GameModeRequest2>();
		gameModeRequest.ClearCache();
		TaskService<ItemSlot> gameModeTask = new TaskService<ItemSlot>(gameModeRequest);
		yield return gameModeTask;

		if (gameModeTask.succeeded)
		{
			if (gameModeTask.result.Primary == GameModeResultCode.Success)
			{
				FlagCountMessage limits = gameModeTask.result.Secondary.Limit;
				string lobbyId = gameModeTask.result.Secondary.Title;
				Utility.Console.Log(StringLookup.Lookup(1458714986));
				ResourceReference reference = new ResourceReference(lobbyId, limits);
				_view.DeepBroadcast<ResourceReference>(reference);
				EmptyMarker2 marker = new EmptyMarker2();
				_view.DeepBroadcast<EmptyMarker2>(marker);
			}
			else
			{
				FallbackSource fallback = new FallbackSource();
				_view.DeepBroadcast<FallbackSource>(fallback);
			}
		}
	}

	/// <summary>
	/// The user counts as leader when their username equals the given name; the callers pass the
	/// session's roomName. For example, user "A" with roomName "A" on Garage gets the text enabled
	/// and BoolFlag(true). On BattleCountdown the text is disabled, but BoolFlag(true) is still
	/// broadcast, because the flag ignores the screen.
	/// </summary>
	private void UpdateLeaderState(string leaderName)
	{
		GuiScreens screen = ScreenModel.GetCurrentScreen();
		string username = Authentication.User.Instance().Username;
		bool isLeader = username == leaderName;
		if (screen == GuiScreens.BattleCountdown)
		{
			_view.DragAndDropTextIsAvailable(false);
		}
		else if (isLeader)
		{
			_view.DragAndDropTextIsAvailable(true);
		}
		else
		{
			_view.DragAndDropTextIsAvailable(false);
		}
		_view.DeepBroadcast<BoolFlag>(new BoolFlag(isLeader));
	}

	/// <summary>
	/// A failed snapshot is reported through ErrorReporter, and the coroutine exits with the panel
	/// unchanged. A snapshot with no session hides the panel. Otherwise leader state is set, the
	/// panel is shown and DefaultPlaceholder is broadcast.
	/// </summary>
	private IEnumerator RefreshPartyPanel(bool forceRefresh)
	{
		CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
		if (forceRefresh)
		{
			// The cache is cleared only on forced refreshes. An unforced refresh may be served
			// from the request's cache.
			snapshotRequest.ClearCache();
		}
		TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
		yield return snapshotTask;

		if (!snapshotTask.succeeded)
		{
			ErrorReporter.pdf(snapshotTask.behaviour);
			yield break;
		}

		if (forceRefresh)
		{
			// The waiting indicator is updated only on forced refreshes, and before the panel
			// changes. Unforced refreshes leave it as it was.
			yield return UpdateWaitingIndicator();
		}

		if (snapshotTask.result.session == null)
		{
			_view.HideTeamsPanel();
		}
		else
		{
			UpdateLeaderState(snapshotTask.result.session.roomName);
			_view.ShowTeamsPanel();
			_view.DeepBroadcast<DefaultPlaceholder>(new DefaultPlaceholder());
		}
	}

	private IEnumerator PlayStyleSetupRoutine(bool forceRefresh)
	{
		yield return ApplyPartyStyle();
	}

	/// <summary>
	/// The style follows the screen: CustomGame, Garage or BuildMode. Any other screen,
	/// BattleCountdown included, gets Default. The session cache is always cleared here. The style
	/// is applied only when the snapshot succeeded and holds a session; otherwise the view keeps
	/// its current style.
	/// </summary>
	private IEnumerator ApplyPartyStyle()
	{
		GuiScreens screen = ScreenModel.GetCurrentScreen();
		CustomGamePartyGUIView.PartyStyle style = CustomGamePartyGUIView.PartyStyle.Default;
		if (screen == GuiScreens.CustomGameScreen)
		{
			style = CustomGamePartyGUIView.PartyStyle.CustomGame;
		}
		else if (screen == GuiScreens.Garage)
		{
			style = CustomGamePartyGUIView.PartyStyle.Garage;
		}
		else if (screen == GuiScreens.BuildMode)
		{
			style = CustomGamePartyGUIView.PartyStyle.BuildMode;
		}

		// Two teams unless the room's mode turns out to be Pit, which uses a single team.
		int teamCount = 2;
		CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
		snapshotRequest.ClearCache();
		TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
		yield return snapshotTask;

		if (snapshotTask.succeeded && snapshotTask.result.session != null)
		{
			RoomInfo room = snapshotTask.result.session;
			if (room != null)
			{
				// The mode is stored as text in the room properties and converted back to
				// GameModeType by name with Enum.Parse.
				string modeName = room.properties[StringLookup.Lookup(1458756347)];
				GameModeType mode = (GameModeType)Enum.Parse(typeof(GameModeType), modeName);
				if (mode == GameModeType.Pit)
				{
					teamCount = 1;
				}
			}
			_view.ApplyStyle(teamCount, style);
		}
	}

	/// <summary>
	/// The indicator ends up true only when three things hold: the screen is not BattleCountdown,
	/// the snapshot succeeded with a session, and the playerStates entry for the session's roomName
	/// is InQueue. Every other path sets it to false. ClearCache is not called here, unlike
	/// ApplyPartyStyle.
	/// </summary>
	private IEnumerator UpdateWaitingIndicator()
	{
		bool isWaiting = false;
		GuiScreens screen = ScreenModel.GetCurrentScreen();
		if (screen == GuiScreens.BattleCountdown)
		{
			isWaiting = false;
		}
		else
		{
			CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
			TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
			yield return snapshotTask;

			if (snapshotTask.succeeded && snapshotTask.result.session != null)
			{
				string leaderName = snapshotTask.result.session.roomName;
				PlayerQueueEntry.PlayerStatus status = snapshotTask.result.session.playerStates[leaderName];
				if (status == PlayerQueueEntry.PlayerStatus.InQueue)
				{
					isWaiting = true;
				}
			}
		}
		// Visibility is written on every path, so an earlier true is reset whenever the conditions
		// no longer hold.
		_view.SetYourPartyIsWaitingIndicatorVisibility(isWaiting);
	}

	/// <summary>
	/// Dispatches on the runtime type of the message; the first matching branch handles it.
	/// Messages of any other type are ignored.
	/// </summary>
	public void OnPartyMessageReceived(object message)
	{
		if (message is WidgetMenuBinding)
		{
			WidgetMenuBinding binding = message as WidgetMenuBinding;
			// Only the first activation is forwarded. A binding that is already active is dropped,
			// so repeating the message does not broadcast it again.
			if (!binding.IsActive)
			{
				binding.IsActive = true;
				_view.DeepBroadcast<object>(message);
			}
		}
		else if (message is CustomGameTeamSlot)
		{
			TaskRunner.Instance.Run(HandleJoinRequest(message as CustomGameTeamSlot));
		}
		else if (message is PartyPopupMenuEntry)
		{
			PartyPopupMenuEntry entry = message as PartyPopupMenuEntry;
			// On an entry for the local user, only LeaveParty acts: it hides the panel and runs
			// InitializeSessionCommand. For any other name, a kick is requested whatever the menu
			// item.
			if (entry.label == Authentication.User.Instance().Username)
			{
				if (entry.menuItems == PartyPopupMenuItems.LeaveParty)
				{
					_view.HideTeamsPanel();
					CommandFactory.Build<InitializeSessionCommand>().Execute();
				}
			}
			else
			{
				TaskRunner.Instance.Run(KickPartyMember(entry.label, entry.menuItems));
			}
		}
		else if (message is ReferenceStringPair)
		{
			ReferenceStringPair pair = message as ReferenceStringPair;
			// The reference kind becomes a flag: Enemy means the invite targets the enemy team.
			TaskRunner.Instance.Run(ValidateInvitee(pair.GetLabel(), pair.GetReference() == TeamSlotKind.Enemy));
		}
		else if (message is FlagHolder)
		{
			// A true flag starts the custom game; false joins it.
			bool startGame = (message as FlagHolder).flag;
			if (startGame)
			{
				TaskRunner.Instance.Run(StartCustomGame());
			}
			else
			{
				TaskRunner.Instance.Run(JoinCustomGame());
			}
		}
		else if (message is RetryPolicy)
		{
			// attemptCount is used as the index of the moving player in their own team, backoff as
			// whether that is the first team; interval picks a player in the other team.
			RetryPolicy move = message as RetryPolicy;
			bool isFirstTeam = move.backoff;
			string playerName = string.Empty;
			// targetName stays null when interval is past the other team's last member, which
			// asks for a move into an empty slot.
			string targetName = null;
			// Example: backoff true, attemptCount 0, interval 2, and a second team of 2 members.
			// The mover is the first team's member 0, and targetName stays null because 2 is not
			// less than 2.
			if (isFirstTeam)
			{
				playerName = _firstTeam.GetMemberName(move.attemptCount);
				if (move.interval < _secondTeam.GetMemberCount())
				{
					targetName = _secondTeam.GetMemberName(move.interval);
				}
			}
			else
			{
				playerName = _secondTeam.GetMemberName(move.attemptCount);
				if (move.interval < _firstTeam.GetMemberCount())
				{
					targetName = _firstTeam.GetMemberName(move.interval);
				}
			}
			TaskRunner.Instance.Run(SwitchPlayerSlot(playerName, targetName, isFirstTeam));
		}
	}

	/// <summary>
	/// Only the session leader, whose username matches the session's roomName, may select a slot.
	/// Anyone else gets a dialog. A slot that is already selected is not broadcast again. The
	/// snapshot may come from the request's cache.
	/// </summary>
	private IEnumerator HandleJoinRequest(CustomGameTeamSlot slot)
	{
		CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
		yield return snapshotTask;

		if (!snapshotTask.succeeded)
		{
			ErrorReporter.pdf(snapshotTask.behaviour);
		}
		else if (snapshotTask.result.session.roomName != Authentication.User.Instance().Username)
		{
			ErrorReporter.pdg(new DialogOptions(
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714789)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714878)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
		}
		else if (!slot.isSelected)
		{
			slot.isSelected = true;
			_view.DeepBroadcast<CustomGameTeamSlot>(slot);
		}
	}

	/// <summary>
	/// Sends the player, the target (null for an empty slot) and the team flag as one LookupEntry.
	/// SlotOccupied gets its own dialog. SessionNotFound, Error, InvalidSlot and NotLeader share a
	/// generic dialog. Any other result shows nothing.
	/// </summary>
	private IEnumerator SwitchPlayerSlot(string playerName, string targetName, bool isFirstTeam)
	{
		BusyIndicator.Show(StringLookup.Lookup(1458714016), false);
		IRequestSource switchRequest = RequestFactory.Create<IRequestSource>();
		switchRequest.Inject(new LookupEntry(playerName, targetName, isFirstTeam));
		TaskService<RoomResponse> switchTask = new TaskService<RoomResponse>(switchRequest);
		yield return new TaskWaitSequence(switchTask,
			() => BusyIndicator.Show(StringLookup.Lookup(1458714016), false),
			() => BusyIndicator.Hide(StringLookup.Lookup(1458714016))).GetEnumerator();

		BusyIndicator.Hide(StringLookup.Lookup(1458714016));
		if (switchTask.result == RoomResponse.SlotOccupied)
		{
			ErrorReporter.pdg(new DialogOptions(
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714007)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714085)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
		}
		if (switchTask.result == RoomResponse.SessionNotFound || switchTask.result == RoomResponse.Error
			|| switchTask.result == RoomResponse.InvalidSlot || switchTask.result == RoomResponse.NotLeader)
		{
			ErrorReporter.pdg(new DialogOptions(
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713904)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713864)),
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
		}
	}

	/// <summary>
	/// EmptyHandler is broadcast before the request, and OptionalText after any task that
	/// succeeded. A failed task is only reported. A target that is no longer in the session counts
	/// as removed. SessionNoLongerExists also closes the custom game screen if it is the one
	/// showing.
	/// </summary>
	private IEnumerator KickPartyMember(string playerName, PartyPopupMenuItems menuItem)
	{
		_view.Broadcast(new EmptyHandler());
		BusyIndicator.Show(StringLookup.Lookup(1458714347), false);
		KickRequest kickRequest = RequestFactory.Create<KickRequest>();
		kickRequest.Inject(new TextHolder(playerName));
		TaskService<KickResult> kickTask = new TaskService<KickResult>(kickRequest);
		yield return kickTask;

		BusyIndicator.Hide(StringLookup.Lookup(1458714347));
		if (!kickTask.succeeded)
		{
			ErrorReporter.pdf(kickTask.behaviour);
		}
		else
		{
			switch (kickTask.result)
			{
				case KickResult.KickTargetIsNotInsession:
				case KickResult.UserRemovedFromSession:
					Utility.Console.Log(StringLookup.Lookup(1458714314));
					Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], Fabric.EventAction.PlaySound, null, _view.gameObject);
					break;
				case KickResult.UserIsNotSessionLeader:
					ErrorReporter.pdg(new DialogOptions(
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713288)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714238)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
					break;
				case KickResult.SessionNoLongerExists:
					ErrorReporter.pdg(new DialogOptions(
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713288)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714189)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
					if (ScreenModel.GetCurrentScreen() == GuiScreens.CustomGameScreen)
					{
						ScreenModel.HideCurrentScreen(true);
					}
					break;
				case KickResult.ErrorKickingFromSession:
				default:
					// Unlisted results, and ErrorKickingFromSession, are both sent to Logger and
					// written to the console, with the player name and the result text.
					Logger.srx(StringLookup.Lookup(1458715047),
						string.Concat(StringLookup.Lookup(1458715112), playerName, StringLookup.Lookup(1458715088), kickTask.result.ToString()),
						null, null);
					Utility.Console.Log(string.Concat(StringLookup.Lookup(1458715076), playerName, StringLookup.Lookup(1458715088), kickTask.result.ToString()));
					break;
			}
			_view.Broadcast(new OptionalText());
		}
		// Yields once more before finishing, so the coroutine always ends one step after its last
		// view update.
		yield return null;
	}

	/// <summary>
	/// Runs from StartCustomGame after a successful start. With a fresh snapshot that holds a
	/// session, it dispatches JoinSessionEvent with the host name. It then applies the style,
	/// updates the waiting indicator and sets leader state, in that order. With no session it only
	/// hides the indicator.
	/// </summary>
	private IEnumerator LeaveParty()
	{
		Utility.Console.Log(StringLookup.Lookup(1458714269));
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[139], Fabric.EventAction.PlaySound, null, _view.gameObject);
		BusyIndicator.Show(StringLookup.Lookup(1458713332), false);
		CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
		snapshotRequest.ClearCache();
		TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
		yield return snapshotTask;

		BusyIndicator.Hide(StringLookup.Lookup(1458713332));
		if (snapshotTask.succeeded && snapshotTask.result.session != null)
		{
			JoinSessionEvent joinEvent = new JoinSessionEvent(snapshotTask.result.session.hostName);
			ActionDispatcher.Dispatch(ref joinEvent);
			yield return PlayStyleSetupRoutine(false);
			yield return UpdateWaitingIndicator();
			UpdateLeaderState(snapshotTask.result.session.roomName);
		}
	}

	/// <summary>
	/// The countdown screen is hidden before the request is sent. The tail that starts at the
	/// FallbackSource broadcast runs whether or not the request succeeded. That tail shows the
	/// panel again only after a fresh snapshot and a LeavePartyRequest have both finished.
	/// </summary>
	private IEnumerator StartCustomGame()
	{
		if (ScreenModel.GetCurrentScreen() == GuiScreens.BattleCountdown)
		{
			ScreenModel.HideCurrentScreen(true);
		}
		BusyIndicator.Show(StringLookup.Lookup(1458713332), false);
		ICompletable sessionRequest = RequestFactory.Create<ICompletable>();
		// The flag is injected before the cache is cleared. JoinCustomGame does the same two steps
		// in the opposite order, with false.
		sessionRequest.Inject(new ToggleFlag(true));
		sessionRequest.ClearCache();
		TaskService<ItemResponse> sessionTask = new TaskService<ItemResponse>(sessionRequest);
		yield return sessionTask;

		BusyIndicator.Hide(StringLookup.Lookup(1458713332));
		if (!sessionTask.succeeded)
		{
			ErrorReporter.pdf(sessionTask.behaviour);
		}
		else
		{
			// The waiting indicator is refreshed before the result is examined, so it is current
			// even when a dialog follows.
			yield return UpdateWaitingIndicator();

			ItemResponse sessionResult = sessionTask.result;
			switch (sessionResult)
			{
				case ItemResponse.NoChange:
					break;
				case ItemResponse.Failed:
					ErrorReporter.pdf(sessionTask.behaviour);
					break;
				case ItemResponse.NotAllowed:
					ErrorReporter.pdg(new DialogOptions(
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713288)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713130)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
					break;
				case ItemResponse.Unavailable:
					ErrorReporter.pdg(new DialogOptions(
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713288)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713203)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
					break;
				case ItemResponse.Success:
				case ItemResponse.SuccessWithParty:
				// Success, SuccessWithParty and any response not listed above all lead to
				// LeaveParty.
				default:
					yield return LeaveParty();
					break;
			}
		}

		_view.Broadcast(new FallbackSource());
		BusyIndicator.Show(StringLookup.Lookup(1458713153), false);
		CustomGameSessionRequest snapshotRequest = RequestFactory.Create<CustomGameSessionRequest>();
		snapshotRequest.ClearCache();
		TaskService<GameSessionSnapshot> snapshotTask = new TaskService<GameSessionSnapshot>(snapshotRequest);
		yield return new TaskWaitSequence(snapshotTask,
			() => BusyIndicator.Show(StringLookup.Lookup(1458713153), false),
			() => BusyIndicator.Hide(StringLookup.Lookup(1458713153))).GetEnumerator();

		// This request comes from RequestHost cast to IServiceRequestFactory, not from
		// RequestFactory. Its outcome is not examined.
		LeavePartyRequest preparationRequest = ((IServiceRequestFactory)RequestHost).Create<LeavePartyRequest>();
		TaskService preparationTask = new TaskService((IAnswerOnComplete)preparationRequest);
		yield return new TaskWaitSequence(preparationTask,
			() => BusyIndicator.Show(StringLookup.Lookup(1458713153), false),
			() => BusyIndicator.Hide(StringLookup.Lookup(1458713153))).GetEnumerator();

		BusyIndicator.Hide(StringLookup.Lookup(1458713153));
		_view.ShowTeamsPanel();
		_view.DeepBroadcast<DefaultPlaceholder>(new DefaultPlaceholder());
	}

	/// <summary>
	/// Success is silent and NoChange is only logged. Failed is reported and NotAllowed gets a
	/// dialog. Other responses, such as Unavailable, fall through with no action. The indicator is
	/// hidden and FallbackSource broadcast on every path.
	/// </summary>
	private IEnumerator JoinCustomGame()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], Fabric.EventAction.PlaySound, null, _view.gameObject);
		BusyIndicator.Show(StringLookup.Lookup(1458713332), false);
		ICompletable sessionRequest = RequestFactory.Create<ICompletable>();
		sessionRequest.ClearCache();
		sessionRequest.Inject(new ToggleFlag(false));
		TaskService<ItemResponse> sessionTask = new TaskService<ItemResponse>(sessionRequest);
		yield return sessionTask;

		if (!sessionTask.succeeded)
		{
			ErrorReporter.pdf(sessionTask.behaviour);
		}
		else
		{
			switch (sessionTask.result)
			{
				case ItemResponse.Success:
					break;
				case ItemResponse.NoChange:
					Utility.Console.Log(StringLookup.Lookup(1458713953));
					break;
				case ItemResponse.Failed:
					ErrorReporter.pdf(sessionTask.behaviour);
					break;
				case ItemResponse.NotAllowed:
					ErrorReporter.pdg(new DialogOptions(
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713288)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713788)),
						StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, true);
					break;
			}
		}
		BusyIndicator.Hide(StringLookup.Lookup(1458713332));
		_view.Broadcast(new FallbackSource());
	}

	/// <summary>
	/// When validation returns false, the message is forwarded through ForwardStringCommand, shown
	/// as OptionalText, and a sound plays. When it returns true, the invite is sent. The indicator
	/// is hidden before the dispatch, and DispatchInvite hides it again under the same key.
	/// </summary>
	private IEnumerator ValidateInvitee(string invitee, bool isEnemyTeam)
	{
		BusyIndicator.Show(StringLookup.Lookup(1458713732), false);
		ValidateInviteeRequest validationRequest = ((IServiceRequestFactory)RequestHost).Create<ValidateInviteeRequest>();
		validationRequest.Inject(invitee);
		TaskService<bool> validationTask = new TaskService<bool>(validationRequest);
		yield return validationTask;

		BusyIndicator.Hide(StringLookup.Lookup(1458713732));
		if (!validationTask.succeeded)
		{
			ErrorReporter.pdf(validationTask.behaviour);
		}
		else if (!validationTask.result)
		{
			string message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714825));
			CommandFactory.Build<ForwardStringCommand>().WithName(message).Execute();
			_view.Broadcast(new OptionalText(message));
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], Fabric.EventAction.PlaySound, null, _view.gameObject);
		}
		else
		{
			yield return DispatchInvite(invitee, isEnemyTeam);
		}
	}

	/// <summary>
	/// Being invited already counts as success: both cases log and play a sound. Each refusal
	/// chooses a localized message. A leader error or unknown result is logged and leaves message
	/// null.
	/// </summary>
	private IEnumerator DispatchInvite(string invitee, bool isEnemyTeam)
	{
		DispatchInviteRequest inviteRequest = RequestFactory.Create<DispatchInviteRequest>();
		inviteRequest.Inject(new DispatchCustomGameInviteDependancy(invitee, isEnemyTeam));
		TaskService<DispatchCustomGameInviteResponse> inviteTask = new TaskService<DispatchCustomGameInviteResponse>(inviteRequest);
		yield return inviteTask;

		BusyIndicator.Hide(StringLookup.Lookup(1458713732));
		if (!inviteTask.succeeded)
		{
			ErrorReporter.pdf(inviteTask.behaviour);
		}
		else
		{
			string message = null;
			switch (inviteTask.result)
			{
				case DispatchCustomGameInviteResponse.InviteeHasAlreadyBeenInvited:
				case DispatchCustomGameInviteResponse.UserInvited:
					Utility.Console.Log(StringLookup.Lookup(1458713829));
					Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[142], Fabric.EventAction.PlaySound, null, _view.gameObject);
					break;
				case DispatchCustomGameInviteResponse.UserIsNotOnline:
					message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713621));
					break;
				case DispatchCustomGameInviteResponse.InviteeIsInAnotherCustomGame:
					message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458713696));
					break;
				case DispatchCustomGameInviteResponse.InviteeIsAlreadyInvitedToAnotherCustomGame:
					message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714542));
					break;
				case DispatchCustomGameInviteResponse.UserDoesNotExist:
					message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714597));
					break;
				case DispatchCustomGameInviteResponse.UserOnlyAcceptsInvitesFromFriendsAndClanmates:
					message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458714571));
					break;
				case DispatchCustomGameInviteResponse.UserBlockedYou:
					// The user-blocked text is looked up by the enum name, and a placeholder token
					// in it is replaced with the invitee's name.
					message = StringTableBase<StringTable>.Instance.GetString(SocialReason.STR_SOCIAL_REASON_USER_BLOCKED_YOU.ToString()).Replace(StringLookup.Lookup(1458703191), invitee);
					break;
				case DispatchCustomGameInviteResponse.UserIsNotSessionLeader:
				default:
					Logger.srx(StringLookup.Lookup(1458714490),
						string.Concat(StringLookup.Lookup(1458714436), invitee, StringLookup.Lookup(1458714285), inviteTask.result.ToString()),
						null, null);
					Utility.Console.Log(string.Concat(StringLookup.Lookup(1458714490), invitee, StringLookup.Lookup(1458714285), inviteTask.result.ToString()));
					break;
			}

			// A message is forwarded, voiced and shown. Without one, an empty OptionalText is
			// broadcast so the view drops earlier text.
			if (message != null)
			{
				CommandFactory.Build<ForwardStringCommand>().WithName(message).Execute();
				Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], Fabric.EventAction.PlaySound, null, _view.gameObject);
				_view.Broadcast(new OptionalText(message));
			}
			else
			{
				_view.Broadcast(new OptionalText());
			}
		}
	}

	/// <summary>
	/// A plain screen change refreshes without clearing caches.
	/// </summary>
	private void OnScreenChanged()
	{
		RefreshForCurrentScreen(false);
	}
}
