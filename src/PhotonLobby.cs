/*
 * Drives the client through matchmaking and into a battle. StartSession starts a chain of
 * coroutines: a boolean service check, then a custom-session lookup, an optional quitter check, a
 * brawl-parameter fetch and finally the queue join. While queued, _queueListener routes server
 * events (join errors, host changes, match found or lost, battle start, queue close) to the
 * handlers here, and _rosterListener tracks roster changes for the object's whole lifetime. After
 * a battle start, BattleRoutine polls _matchActive and _connectionFailed, which outside code sets
 * through MarkMatchActive and the failure callbacks. ResetQueueState is the shared exit: it clears
 * the queue flag, drops the queue subscriptions, raises Stopped and resets statuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS.Extended;
using LobbyServiceLayer;
using Services.Web.Photon;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class PhotonLobby : IInitialize, IWaitForFrameworkDestruction
{
		private event Action Ready;
		private event Action Stopped;
		private event Action<long> BlockTimeReceived;

		/// <summary>
		/// True from the end of a successful queue join until ResetQueueState or OnBattleStarting.
		/// IsReady reports it, and OnRosterChanged reacts only while it is set.
		/// </summary>
		private bool _isQueued;
		/// <summary>
		/// Set by LeaveQueue, the join-error handlers and OnBattleStarting, and cleared at the
		/// start of HostMatchRoutine. OnQueueClosed shows its dialog only while this is false.
		/// </summary>
		private bool _cancelRequested;
		/// <summary>
		/// Created on demand in StartGameRoutine, then disposed and nulled in ResetQueueState and
		/// on framework destruction, so each queue attempt subscribes afresh.
		/// </summary>
		private EventDispatcher4 _queueListener;
		private EventDispatcher4 _rosterListener;
		/// <summary>
		/// BattleRoutine loops until this is true, and only MarkMatchActive sets it.
		/// </summary>
		private bool _matchActive;
		/// <summary>
		/// Once true, ResetQueueState skips sending the Ready group state. StartSession clears it
		/// again.
		/// </summary>
		private bool _inBattle;
		/// <summary>
		/// Set by the connection, disconnect and kick callbacks, and cleared when a battle starts.
		/// </summary>
		private bool _connectionFailed;
		/// <summary>
		/// The last roster received. It feeds the queue request, the ownership checks and GetLevel.
		/// </summary>
		private RosterList _roster = new RosterList();

		[Inject]
		internal ICommandFactory CommandFactory { private get; set; }

		[Inject]
		internal ServiceRelationRegistry ServiceRequests { private get; set; }

		[Inject]
		internal ServiceContext WebRequests { private get; set; }

		[Inject]
		internal ChatPreferences PhotonRequests { private get; set; }

		[Inject]
		internal IServiceRequestFactory RequestFactory { private get; set; }

		[Inject]
		internal FactoryBase EventBusFactory { private get; set; }

		[Inject]
		internal ChatServiceProvider MessageBus { private get; set; }

		[Inject]
		internal SignalEvents MatchTracker { private get; set; }

		[Inject]
		internal GameModeController GameModeProvider { private get; set; }

		[Inject]
		internal GarageMediator RankProvider { private get; set; }

		[Inject]
		internal ScreenNavigator ShortCutController { private get; set; }

		[Inject]
		internal PopupFadeController LoadingScreen { private get; set; }

		[Inject]
		internal LobbyPresenter LobbyUi { private get; set; }

		[Inject]
		internal LoadingScreenController ProgressIndicator { private get; set; }

		[Inject]
		internal ItemCatalogService PartyController { private get; set; }

		public void AddReadyListener(Action listener)
		{
				Ready += listener;
		}

		public void RemoveReadyListener(Action listener)
		{
				Ready -= listener;
		}

		public void AddStopListener(Action listener)
		{
				Stopped += listener;
		}

		public void RemoveStopListener(Action listener)
		{
				Stopped -= listener;
		}

		public void AddBlockTimeListener(Action<long> listener)
		{
				BlockTimeReceived += listener;
		}

		public void RemoveBlockTimeListener(Action<long> listener)
		{
				BlockTimeReceived -= listener;
		}

		public bool IsReady()
		{
				return _isQueued;
		}

		/// <summary>
		/// Writes auto-join as off to PlayerPrefs on every injection, then subscribes to roster
		/// messages until the framework is destroyed.
		/// </summary>
		void IInitialize.OnDependenciesInjected()
		{
				SetAutoJoin(false);
				_rosterListener = MessageBus.GetRecord();
				_rosterListener.Subscribe<ChatMessageEvent, RosterList>(OnRosterChanged, null);
		}

		void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
		{
				if (_queueListener != null)
				{
						_queueListener.Dispose();
						_queueListener = null;
				}
				if (_rosterListener != null)
				{
						_rosterListener.Dispose();
						_rosterListener = null;
				}
		}

		public void StartSession()
		{
				// Cleared first so that a ResetQueueState during this session sends the Ready
				// group state again.
				_inBattle = false;
				Utility.Console.Log(StringLookup.Lookup(1458719055));
				ITaskRoutine routine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(ConnectRoutine());
				Action onStop = LoadingScreen.HidePopup;
				routine.Start(null, onStop);
		}

		/// <summary>
		/// The boolean result of the request becomes the blocked argument of HostMatchRoutine, and
		/// a failed request goes to HandleServiceFailure. The popup is hidden at the end on both
		/// paths.
		/// </summary>
		private IEnumerator ConnectRoutine()
		{
				LoadingScreen.ShowPopup();
				IBoolResultRequest request = ((IServiceRequestFactory)PhotonRequests).Create<IBoolResultRequest>();
				TaskService<bool> task = new TaskService<bool>(request);
				yield return new TaskWaitSequence(task, () => LoadingScreen.ShowPopup(), () => LoadingScreen.HidePopup()).GetEnumerator();
				if (task.succeeded)
				{
						yield return HostMatchRoutine(task.result);
				}
				else
				{
						HandleServiceFailure(task.behaviour);
				}
				LoadingScreen.HidePopup();
		}

		/// <summary>
		/// When the session service reports SessionRetrieved, the game starts directly. Otherwise
		/// Normal and TeamDeathmatch modes fetch quitter info and run QuitRoutine before
		/// StartGameRoutine. Other modes skip the quitter check.
		/// </summary>
		private IEnumerator HostMatchRoutine(bool blocked)
		{
				// When blocked, the lobby goes back to idle and shortcuts are re-enabled before
				// Break.It is yielded.
				if (blocked)
				{
						LobbyUi.ShowIdle();
						ShortCutController.SetShortCutsDisabled(false);
						yield return Break.It;
				}
				// Cleared here so that a cancel left over from an earlier attempt does not stop
				// this one or silence its queue-closed dialog.
				_cancelRequested = false;
				CustomGameSessionRequest sessionRequest = RequestFactory.Create<CustomGameSessionRequest>();
				TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
				yield return sessionTask;
				if (!sessionTask.succeeded)
				{
						ErrorReporter.pdf(sessionTask.behaviour);
						yield break;
				}
				GameSessionSnapshot snapshot = sessionTask.result;
				bool sessionRetrieved = snapshot.sessionResponse == CustomGameSessionRetrieveResponse.SessionRetrieved;
				if (sessionRetrieved)
				{
						yield return StartGameRoutine();
						yield break;
				}
				if (GetModeType() == GameModeType.Normal || GetModeType() == GameModeType.TeamDeathmatch)
				{
						IOperationCode quitterRequest = ((IServiceRequestFactory)ServiceRequests).Create<IOperationCode>();
						TaskService<QuitterInfo> quitterTask = new TaskService<QuitterInfo>(quitterRequest);
						yield return new TaskWaitSequence(quitterTask, () => LoadingScreen.ShowPopup(), () => LoadingScreen.HidePopup()).GetEnumerator();
						if (quitterTask.succeeded)
						{
								yield return QuitRoutine(quitterTask.result);
								yield return StartGameRoutine();
						}
						else
						{
								HandleServiceFailure(quitterTask.behaviour);
						}
				}
				else
				{
						yield return StartGameRoutine();
				}
		}

		/// <summary>
		/// Acts only when QuitLastGame is set. A nonzero QuitterBlockTime goes to BlockTimeReceived
		/// listeners as a long; for example, 300 becomes 300L. With no block time and auto-join
		/// off, a QuitterWarningCommand runs instead. Both branches yield Break.It. With auto-join
		/// on and no block time, nothing is done.
		/// </summary>
		private IEnumerator QuitRoutine(QuitterInfo quitterInfo)
		{
				if (quitterInfo.QuitLastGame)
				{
						if (quitterInfo.QuitterBlockTime != 0)
						{
								if (BlockTimeReceived != null)
								{
										BlockTimeReceived((long)quitterInfo.QuitterBlockTime);
								}
								yield return Break.It;
						}
						else if (!GetAutoJoin())
						{
								CommandFactory.Build<QuitterWarningCommand>().Execute();
								yield return Break.It;
						}
				}
		}

		private IEnumerator StartGameRoutine()
		{
				// Reset so that BattleRoutine waits for a fresh MarkMatchActive call for this
				// match.
				_matchActive = false;
				// Subscribes only when no listener exists. ResetQueueState disposes it, so the
				// next attempt builds a new one.
				if (_queueListener == null)
				{
						_queueListener = EventBusFactory.Create();
						_queueListener.Subscribe<IEventHandler, BattleJoinError>(OnJoinError, null);
						_queueListener.Subscribe<ILobbyEventHandler, BattleJoinError>(OnJoinRejected, null);
						_queueListener.Subscribe<IEventHandler4, BattleJoinError>(OnJoinDenied, null);
						_queueListener.Subscribe<IConnectionTestHandler, Host, NetworkConfig>(OnHostChanged, null);
						_queueListener.Subscribe<IBattleFoundHandler>(OnMatchFound, null);
						_queueListener.Subscribe<IEventListener>(OnMatchLost, null);
				}
				BrawlParametersRequest brawlRequest = RequestFactory.Create<BrawlParametersRequest>();
				TaskService<GetBrawlRequestResult> brawlTask = new TaskService<GetBrawlRequestResult>(brawlRequest);
				yield return new TaskWaitSequence(brawlTask, () => LoadingScreen.ShowPopup(), () => LoadingScreen.HidePopup()).GetEnumerator();
				if (!brawlTask.succeeded)
				{
						HandleServiceFailure(brawlTask.behaviour);
						yield break;
				}
				GetBrawlRequestResult brawlResult = brawlTask.result;
				int brawlVersion = brawlResult.BrawlParameters.VersionNumber;
				// The brawl version from the previous request is sent along with the roster,
				// garage slot, mode, level and the roster ownership flag.
				MatchRequestData matchData = new MatchRequestData(_roster, GetCurrentSlot(), GetModeKey(), GetLevel(), _roster.IsOwnedByCurrentUser(), brawlVersion);
				IPhotonOperation4 queueRequest = ((IServiceRequestFactory)ServiceRequests).Create<IPhotonOperation4, MatchRequestData>(matchData);
				TaskService<int> queueTask = new TaskService<int>(queueRequest);
				yield return new TaskWaitSequence(queueTask, () => LoadingScreen.ShowPopup(), () => LoadingScreen.HidePopup()).GetEnumerator();
				if (!queueTask.succeeded)
				{
						HandleServiceFailure(queueTask.behaviour);
						yield break;
				}
				// The join request's integer result is shown as the queue time by the lobby UI.
				int queueTime = queueTask.result;
				Utility.Console.Log(StringLookup.Lookup(1458718995));
				// A LeaveQueue during the awaits above has set _cancelRequested, so the routine
				// yields Break.It before showing queue UI.
				if (_cancelRequested)
				{
						yield return Break.It;
				}
				LobbyUi.ShowQueuing();
				LobbyUi.SetQueueTime(queueTime);
				// Battle-start and queue-closed handlers are added only after the join succeeds,
				// onto the same listener that ResetQueueState disposes.
				_queueListener.Subscribe<IRoomListHandler, SessionEvent>(OnBattleStarting, OnBattleStartFailed);
				_queueListener.AddUnloaded(OnQueueClosed);
				// Ready listeners fire and the status is set to InQueue before _isQueued becomes
				// true. The group state is then sent as Queuing.
				if (Ready != null)
				{
						Ready();
				}
				UpdatePlayerStatus(true);
				_isQueued = true;
				yield return StatusRoutine(GroupState.Queuing);
		}

		/// <summary>
		/// An empty or null host address is logged to the console, with the address included when
		/// it is not null, and reported with a data entry. The connection info is still built and
		/// passed on with whatever address arrived.
		/// </summary>
		private void OnHostChanged(Host host, NetworkConfig config)
		{
				string hostAddress = host.hostAddress;
				if (string.IsNullOrEmpty(hostAddress))
				{
						string message = StringLookup.Lookup(1458718895);
						if (hostAddress != null)
						{
								Utility.Console.LogError(string.Format(StringLookup.Lookup(1458718949), message, hostAddress));
						}
						else
						{
								Utility.Console.LogError(string.Format(StringLookup.Lookup(1458718926), message));
						}
						Dictionary<string, string> data = new Dictionary<string, string>();
						data.Add(StringLookup.Lookup(1458718763), hostAddress);
						Logger.LogError(message, null, null, data);
				}
				NetworkConnectionInfo connectionInfo = new NetworkConnectionInfo(hostAddress, host.hostPort, config);
				((ICommand)CommandFactory.Build<UpdateDataCommand>().Inject(connectionInfo)).Execute();
		}

		public void LeaveQueue()
		{
				LeaveQueue(null);
		}

		/// <summary>
		/// _cancelRequested is set before the leave request so that a queue close, or a
		/// StartGameRoutine still waiting on results, sees the cancel. onLeft runs after the queue
		/// state has been reset.
		/// </summary>
		private void LeaveQueue(Action onLeft)
		{
				Utility.Console.Log(StringLookup.Lookup(1458718745));
				LoadingScreen.ShowPopup();
				_cancelRequested = true;
				((IServiceRequestFactory)ServiceRequests).Create<ServiceRequestBase4>().Execute();
				ExitQueue(onLeft);
				LoadingScreen.HidePopup();
		}

		/// <summary>
		/// Stored in PlayerPrefs as 1 or 0. GetAutoJoin treats only 1 as on, so an unset key, which
		/// GetInt reads as 0, means off.
		/// </summary>
		public void SetAutoJoin(bool autoJoin)
		{
				UnityEngine.PlayerPrefs.SetInt(StringLookup.Lookup(1458718841), autoJoin ? 1 : 0);
		}

		public bool GetAutoJoin()
		{
				return UnityEngine.PlayerPrefs.GetInt(StringLookup.Lookup(1458718841)) == 1;
		}

		internal void MarkMatchActive()
		{
				_matchActive = true;
		}

		/// <summary>
		/// This callback and the next two only log and set _connectionFailed. BattleRoutine polls
		/// that flag while waiting for the match to begin.
		/// </summary>
		internal void OnConnectionFailed()
		{
				Utility.Console.LogError(StringLookup.Lookup(1458718831));
				_connectionFailed = true;
		}

		internal void OnDisconnected()
		{
				Utility.Console.LogError(StringLookup.Lookup(1458719670));
				_connectionFailed = true;
		}

		internal void OnKicked()
		{
				Utility.Console.LogError(StringLookup.Lookup(1458719730));
				_connectionFailed = true;
		}

		/// <summary>
		/// Acts only while queued. A new roster owned by the current user is forwarded to a service
		/// request. Any other change leaves the queue and shows a dialog afterwards. The stored
		/// roster is replaced in every case.
		/// </summary>
		private void OnRosterChanged(RosterList roster)
		{
				if (_isQueued)
				{
						if (roster.IsNew())
						{
								if (roster.IsOwnedByCurrentUser())
								{
										((IServiceRequestFactory)ServiceRequests).Create<IInjectableRequest2, RosterList>(roster).Execute();
								}
						}
						else
						{
								string title;
								string message;
								// Checks _roster, the previous roster, because the assignment at
								// the end of the method has not run yet.
								if (_roster.IsOwnedByCurrentUser())
								{
										title = Localization.Get(StringLookup.Lookup(1458719547), true);
										message = Localization.Get(StringLookup.Lookup(1458719512), true);
								}
								else
								{
										title = Localization.Get(StringLookup.Lookup(1458719494), true);
										message = Localization.Get(StringLookup.Lookup(1458719577), true);
								}
								LeaveQueue(() => ErrorReporter.pdg(new DialogOptions(title, message), null, false));
						}
				}
				_roster = roster;
		}

		private void OnMatchFound()
		{
				Utility.Console.Log(StringLookup.Lookup(1458719417));
				LobbyUi.ShowMatchFound();
		}

		private void OnMatchLost()
		{
				Utility.Console.Log(StringLookup.Lookup(1458719402));
				LobbyUi.HideMatchFound();
		}

		/// <summary>
		/// Only a failure handler is attached. On failure, OnMatchmakingRequestFailed sends a leave
		/// request, resets queue state and reports the error.
		/// </summary>
		internal void RequestMatchmaking(bool enabled)
		{
				IFlagRequest request = ((IServiceRequestFactory)ServiceRequests).Create<IFlagRequest>();
				request.Inject(enabled);
				request.SetAnswer(new ServiceAnswer(OnMatchmakingRequestFailed));
				request.Execute();
		}

		private void OnMatchmakingRequestFailed(ServiceBehaviour behaviour)
		{
				((IServiceRequestFactory)ServiceRequests).Create<ServiceRequestBase4>().Execute();
				Logger.LogError(behaviour.exceptionThrown);
				ResetQueueState();
				ShortCutController.SetShortCutsDisabled(false);
				ErrorReporter.pdf(behaviour);
		}

		/// <summary>
		/// Clears the queue and failure flags and sets _cancelRequested, so a later queue close
		/// shows no dialog. It then connects to the given host, publishes the catalog and starts
		/// BattleRoutine as a separate task.
		/// </summary>
		private void OnBattleStarting(SessionEvent sessionEvent)
		{
				Utility.Console.Log(StringLookup.Lookup(1458719379));
				_matchActive = false;
				_connectionFailed = false;
				_cancelRequested = true;
				_isQueued = false;
				ICommand connectCommand = CommandFactory.Build<ConnectToServerCommand>().WithConnection(sessionEvent.BattleParameters.host, sessionEvent.BattleParameters.port, sessionEvent.BattleParameters.network);
				connectCommand.Execute();
				PartyController.PublishCatalog(sessionEvent.Catalog);
				TaskRunner.Instance.Run(BattleRoutine(sessionEvent));
		}

		/// <summary>
		/// Loops once per frame until MarkMatchActive sets _matchActive. If a connection failure
		/// shows up first, it runs the action command, hides the progress indicator, shows an error
		/// and yields Break.It. Otherwise each pass resends the InBattle group state and adjusts
		/// the shortcuts.
		/// </summary>
		private IEnumerator BattleRoutine(SessionEvent sessionEvent)
		{
				ProgressIndicator.Show(StringLookup.Lookup(1458719088), false);
				MatchTracker.RaiseFinished(sessionEvent);
				((IServiceRequestFactory)ServiceRequests).Create<ServiceRequestBase4>().Execute();
				while (!_matchActive)
				{
						if (_connectionFailed)
						{
								CommandFactory.Build<ExecuteActionCommand>().Execute();
								ProgressIndicator.Hide(StringLookup.Lookup(1458719088));
								CommandFactory.Build<ShowErrorCommand>().Inject(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458719074))).Execute();
								yield return Break.It;
						}
						else
						{
								yield return StatusRoutine(GroupState.InBattle);
								ShortCutController.SetShortCutsDisabled(false);
								ShortCutController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
						}
						yield return null;
				}
				// After the wait it marks _inBattle, loads startup data, and resets the session
				// with match options built from the battle parameters.
				MatchTracker.RaiseStarted(sessionEvent);
				_inBattle = true;
				yield return StatusRoutine(GroupState.InBattle);
				MatchOptions matchOptions = new MatchOptions(sessionEvent.BattleParameters.title, sessionEvent.BattleParameters.gameMode.IsRanked, sessionEvent.BattleParameters.gameMode.IsBrawl, sessionEvent.BattleParameters.gameMode.IsCustomGame, sessionEvent.BattleParameters.gameMode.type);
				yield return StartupLoader.LoadAll(ProgressIndicator);
				ProgressIndicator.Hide(StringLookup.Lookup(1458719088));
				CommandFactory.Build<SessionResetCommand>().Inject(matchOptions).Execute();
		}

		/// <summary>
		/// Failures are only logged, so callers carry on whatever the outcome.
		/// </summary>
		private IEnumerator StatusRoutine(GroupState state)
		{
				SetGroupStateRequest request = RequestFactory.Create<SetGroupStateRequest>();
				request.Inject(state);
				TaskService task = new TaskService((IAnswerOnComplete)request);
				yield return task;
				if (!task.succeeded)
				{
						Logger.LogError(task.behaviour.exceptionThrown);
				}
		}

		/// <summary>
		/// Fetches the roster first and sets a status only when it IsNew: true maps to InQueue and
		/// false to Online. StartGameRoutine passes true and ResetQueueState passes false.
		/// </summary>
		private void UpdatePlayerStatus(bool isRanked)
		{
				RequestRoster(roster =>
				{
						if (roster.IsNew())
						{
								string username = Authentication.User.Instance().Username;
								PlayerQueueEntry.PlayerStatus status;
								if (isRanked)
								{
										status = PlayerQueueEntry.PlayerStatus.InQueue;
								}
								else
								{
										status = PlayerQueueEntry.PlayerStatus.Online;
								}
								NamedValue value = new NamedValue(username, status);
								((IServiceRequestFactory)WebRequests).Create<SetPlayerStatusRequest, NamedValue>(value).SetAnswer(new ServiceAnswer(OnRequestFailed)).Execute();
						}
				});
		}

		/// <summary>
		/// On success the roster goes to onRoster; on failure the error is only logged.
		/// </summary>
		private void RequestRoster(Action<RosterList> onRoster)
		{
				((IAnswerOnComplete<RosterList>)((IServiceRequestFactory)WebRequests).Create<ClanDataRequest2>()).SetAnswer(new ServiceAnswer<RosterList>(onRoster, OnRequestFailed)).Execute();
		}

		private void OnRequestFailed(ServiceBehaviour behaviour)
		{
				Logger.LogError(behaviour.exceptionThrown);
		}

		/// <summary>
		/// Resets queue state and re-enables shortcuts before showing the failure dialog.
		/// </summary>
		private void OnBattleStartFailed(Exception exception)
		{
				Logger.LogError(new Exception(StringLookup.Lookup(1458719484) + exception));
				ResetQueueState();
				ShortCutController.SetShortCutsDisabled(false);
				ErrorReporter.pdg(new DialogOptions(Localization.Get(StringLookup.Lookup(1458761611), true), Localization.Get(StringLookup.Lookup(1458719440), true)), null, true);
		}

		/// <summary>
		/// Used by each failed service step. It returns the lobby to idle and re-enables shortcuts,
		/// but leaves _isQueued and the queue listener untouched.
		/// </summary>
		private void HandleServiceFailure(ServiceBehaviour behaviour)
		{
				Logger.LogError(StringLookup.Lookup(1458719292), behaviour.exceptionThrown.ToString(), null, null);
				LobbyUi.ShowIdle();
				ShortCutController.SetShortCutsDisabled(false);
		}

		/// <summary>
		/// The three join-error handlers share the cancel-and-reset steps and differ only in how
		/// the dialog text is found. This one localizes a title key and the string-table entry
		/// named by the error.
		/// </summary>
		private void OnJoinError(BattleJoinError error)
		{
				_cancelRequested = true;
				ResetQueueState();
				ShortCutController.SetShortCutsDisabled(false);
				string titleKey = StringLookup.Lookup(1458761611);
				string messageKey = StringTableBase<StringTable>.Instance.GetString(error.ToString());
				ErrorReporter.pdg(new DialogOptions(Localization.Get(titleKey, true), Localization.Get(messageKey, true)), null, true);
		}

		private void OnJoinRejected(BattleJoinError error)
		{
				_cancelRequested = true;
				ResetQueueState();
				ShortCutController.SetShortCutsDisabled(false);
				string title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458719440));
				string message = StringTableBase<StringTable>.Instance.GetString(error.ToString());
				ErrorReporter.pdg(new DialogOptions(title, message), null, true);
		}

		private void OnJoinDenied(BattleJoinError error)
		{
				_cancelRequested = true;
				ResetQueueState();
				ShortCutController.SetShortCutsDisabled(false);
				string message = StringTableBase<StringTable>.Instance.GetString(error.ToString());
				string title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458719440));
				ErrorReporter.pdg(new DialogOptions(title, message), null, true);
		}

		/// <summary>
		/// The reset runs before the callback, so onExit already sees _isQueued false and Stopped
		/// raised.
		/// </summary>
		private void ExitQueue(Action onExit)
		{
				ResetQueueState();
				if (onExit != null)
				{
						onExit();
				}
		}

		/// <summary>
		/// Resets state on every close. The dialog appears only when no cancel is pending, that is,
		/// when the queue closed without a leave, a join error or a battle start.
		/// </summary>
		private void OnQueueClosed()
		{
				ResetQueueState();
				if (!_cancelRequested)
				{
						ErrorReporter.pdg(new DialogOptions(Localization.Get(StringLookup.Lookup(1458761611), true), Localization.Get(StringLookup.Lookup(1458719242), true)), null, true);
				}
		}

		/// <summary>
		/// Outside battle, the group state returns to Ready on a separate task. Disposing
		/// _queueListener drops all queue subscriptions, so StartGameRoutine rebuilds them. Stopped
		/// listeners then fire, and the status becomes Online when the roster IsNew.
		/// </summary>
		private void ResetQueueState()
		{
				if (!_inBattle)
				{
						TaskRunner.Instance.Run(StatusRoutine(GroupState.Ready));
				}
				_isQueued = false;
				if (_queueListener != null)
				{
						_queueListener.Dispose();
						_queueListener = null;
				}
				if (Stopped != null)
				{
						Stopped();
				}
				UpdatePlayerStatus(false);
		}

		private int GetCurrentSlot()
		{
				return (int)RankProvider.GetCurrentSlot();
		}

		private GameModeType GetModeType()
		{
				return GameModeProvider.GetMode().type;
		}

		private GameModeKey GetModeKey()
		{
				return GameModeProvider.GetMode();
		}

		/// <summary>
		/// Returns the roster count when the roster IsNew, and otherwise 1. For example, a new
		/// roster with three entries gives 3.
		/// </summary>
		public int GetLevel()
		{
				int level;
				if (_roster.IsNew())
				{
						level = _roster.Count();
				}
				else
				{
						level = 1;
				}
				return level;
		}
}
