/*
 * Drives one team's row of player icons on the custom game screen. After injection it subscribes
 * to game-mode changes, and BindTeamView must be called before any notification arrives because
 * every coroutine uses teamView. A reload fetches the session, reads its mode and asks for the
 * slot count. When the count changes it rebuilds the icons from the pool, then loads player data
 * and fills the slots, padding any empty ones. The input blocker is shown around each request and
 * hidden in the callbacks. Clicks on icons open invite or context menus.
 */
using System;
using System.Collections;
using Mothership.GUI;
using Mothership.GUI.CustomGames;
using Mothership.GUI.Party;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CustomGameTeamPresenter : IInitialize
{
	/// <summary>
	/// Number of slots currently shown. It starts at 0, so the first load with a nonzero count
	/// builds the icons.
	/// </summary>
	private int m_playerCount;

	private CustomGameTeamView teamView;

	private PartyDataProvider m_partyData;

	/// <summary>
	/// Broadcast to the view before each popup is opened.
	/// </summary>
	private EmptyHandler m_emptyHandler;

	[Inject]
	internal LoadingScreenController InputBlocker
	{
		private get;
		set;
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get;
		set;
	}

	[Inject]
	internal GameModePresenter Configuration
	{
		private get;
		set;
	}

	[Inject]
	internal GameModeObserver GameModeObserver
	{
		private get;
		set;
	}

	[Inject]
	internal GameObjectPool IconPool
	{
		private get;
		set;
	}

	[Inject]
	internal IGameObjectFactory IconFactory
	{
		private get;
		set;
	}

	public string GetMemberName(int playerIndex)
	{
		return this.m_partyData.GetPlayerData<string>(playerIndex, 0);
	}

	public int GetMemberCount()
	{
		return this.m_partyData.GetPlayerCount(0);
	}

	public void OnDependenciesInjected()
	{
		this.m_emptyHandler = new EmptyHandler();
		// Needs ServiceRequestFactory, which is set by injection before this runs.
		this.m_partyData = new PartyDataProvider(this.ServiceRequestFactory);
		this.GameModeObserver.AddAction(new ObserverAction<GameModeType>(this.OnGameModeReceived));
	}

	private void ActivateTeamView()
	{
		// Old icons go back to the pool under the same key used to take new ones, so they are
		// reused rather than rebuilt.
		PartyIconView[] existingIconList = this.teamView.GetExistingIconList();
		foreach (PartyIconView partyIconView in existingIconList)
		{
			this.IconPool.Recycle(partyIconView.gameObject, "JoinQueuePlayerBoard");
			partyIconView.gameObject.SetActive(false);
		}
		PartyIconView[] partyIconViews = this.ActivatePartyIconGameObjectsToShowGivenCount(this.m_playerCount);
		this.teamView.AnchorIconList(partyIconViews);
		this.teamView.BuildSignalAndBubble();
		// Slot index, always equal to k. With 5 slots, icons s0 to s4 get indexes 0 to 4.
		int num2 = 0;
		for (int k = 0; k < partyIconViews.Length; k++)
		{
			PartyIconView partyIconView2 = partyIconViews[k];
			partyIconView2.Activate(new int?(num2));
			CustomGameReceiveDropBehaviour component = partyIconView2.GetComponent<CustomGameReceiveDropBehaviour>();
			component.RebuildBubbleSignal();
			CustomGameProvideDragObjectBehaviour component2 = partyIconView2.GetComponent<CustomGameProvideDragObjectBehaviour>();
			// The drag behaviour is told whether this row is TeamA.
			component2.Configure(num2, this.teamView.TeamRepresentation == CustomGameTeamChoice.TeamA, partyIconView2, this.teamView.DragIconToDisplay);
			num2++;
		}
	}

	private PartyIconView[] ActivatePartyIconGameObjectsToShowGivenCount(int size)
	{
		PartyIconView[] array = new PartyIconView[size];
		for (int i = 0; i < size; i++)
		{
			// Reuses a pooled icon, or builds a new one through the factory when the pool is
			// empty. A size of 0 returns an empty array.
			GameObject gameObject = this.IconPool.Use("JoinQueuePlayerBoard", new Func<GameObject>(this.BuildPlayerIconGameObject));
			gameObject.SetActive(true);
			gameObject.name = "s" + i;
			array[i] = gameObject.GetComponent<PartyIconView>();
		}
		return array;
	}

	private GameObject BuildPlayerIconGameObject()
	{
		return this.IconFactory.Build("PartyIcon_PrefabV3");
	}

	public void BindTeamView(CustomGameTeamView view)
	{
		this.teamView = view;
		// Makes later player-data loads target this view's team.
		this.m_partyData.SetTeam(view.TeamRepresentation);
	}

	private void RequestPlayersForStatusUpdate()
	{
		Utility.Console.Log("Team View: process status update.");
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.LoadExistingPartyGameMode));
	}

	/// <summary>
	/// The passed mode is ignored, because the coroutine re-reads the mode from the session.
	/// </summary>
	private void OnGameModeReceived(ref GameModeType gameMode)
	{
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.LoadExistingPartyGameMode));
	}

	private IEnumerator LoadExistingPartyGameMode()
	{
		// Kept so the icons are rebuilt only when the slot count actually changes.
		int previousCount = this.m_playerCount;
		CustomGameSessionRequest request = this.ServiceRequestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> task = new TaskService<GameSessionSnapshot>(request);
		yield return task;
		if (task.succeeded && task.result.session != null)
		{
			string modeName = task.result.session.properties[StringLookup.Lookup(1458756347)];
			// Enum.Parse throws if the session property is not a GameModeType name.
			GameModeType gameMode = (GameModeType)Enum.Parse(typeof(GameModeType), modeName);
			// In Pit the TeamB row has no slots, so no count request is made.
			if (gameMode == GameModeType.Pit && this.teamView.TeamRepresentation == CustomGameTeamChoice.TeamB)
			{
				this.m_playerCount = 0;
			}
			else
			{
				this.InputBlocker.Show(StringLookup.Lookup(1458715372), false);
				MaxPlayerCountRequest mapsRequest = this.ServiceRequestFactory.Create<MaxPlayerCountRequest>();
				mapsRequest.Inject(gameMode);
				TaskService<int> countTask = new TaskService<int>(mapsRequest);
				// The sequence callbacks show and hide the blocker while the count task runs. The
				// blocker is hidden again afterwards in case neither callback hid it.
				yield return new TaskWaitSequence(countTask, delegate
				{
					this.InputBlocker.Show(StringLookup.Lookup(1458715372), false);
				}, delegate
				{
					this.InputBlocker.Hide(StringLookup.Lookup(1458715372));
				}).GetEnumerator();
				this.InputBlocker.Hide(StringLookup.Lookup(1458715372));
				// If the count request fails, the previous slot count is kept.
				if (countTask.succeeded && countTask.result != this.m_playerCount)
				{
					this.m_playerCount = countTask.result;
				}
			}
		}
		else
		{
			Utility.Console.LogWarning("Team View: Problem finding player data.");
			// When the session is missing, players are not loaded and the blocker stays as it was.
			yield break;
		}
		// Example: previous count 0 and a result of 5 builds five icons; an unchanged result
		// leaves them in place.
		if (this.m_playerCount != previousCount)
		{
			this.ActivateTeamView();
		}
		// The host check runs independently and is not awaited.
		TaskRunner.Instance.Run(this.LoadPlayerProfiles());
		// Hidden again by either OnPlayerDataReceived or OnPlayerDataFailed.
		this.InputBlocker.Show(StringLookup.Lookup(1458715372), false);
		// Cleared first so entries from an earlier load do not remain.
		this.m_partyData.ClearPlayerData();
		yield return this.m_partyData.LoadPlayerData(new Action(this.OnPlayerDataReceived), new Action<ServiceBehaviour>(this.OnPlayerDataFailed));
	}

	private void OnPlayerDataFailed(ServiceBehaviour behaviour)
	{
		this.InputBlocker.Hide(StringLookup.Lookup(1458715372));
		string title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715225));
		string body = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716088));
		string retryLabel = Localization.Get(StringLookup.Lookup(1458751941), true);
		string cancelLabel = Localization.Get(StringLookup.Lookup(1458747609), true);
		// Retry reruns the whole load, including the session and mode lookup. Cancel does nothing.
		ErrorReporter.pdg(new DialogOptions(title, body, retryLabel, cancelLabel, new Action(this.RetryLoading), delegate
		{
		}), null, true);
	}

	private void OnPlayerDataReceived()
	{
		this.InputBlocker.Hide(StringLookup.Lookup(1458715372));
		int num = this.m_partyData.GetPlayerCount(0);
		this.teamView.BuildSignalAndBubble();
		for (int i = 0; i < num; i++)
		{
			string username = this.m_partyData.GetPlayerData<string>(i, 0);
			bool isLeader = this.m_partyData.GetPlayerData<bool>(i, 0);
			FlagCountMessage image = this.m_partyData.GetPlayerData<FlagCountMessage>(i, 0);
			PlayerQueueEntry.PlayerStatus state = this.m_partyData.GetPlayerData<PlayerQueueEntry.PlayerStatus>(i, 0);
			LoadResult value = new LoadResult(i, username, state, isLeader, image);
			this.teamView.DeepBroadcast(value);
		}
		// Pads the remaining slots with empty Ready entries. For example, 2 players in 5 slots
		// fill entries 0–1, and entries 2–4 are blank. If more players than slots load, all are
		// still broadcast and no padding is added.
		for (int j = num; j < this.m_playerCount; j++)
		{
			LoadResult value2 = new LoadResult(j, string.Empty, PlayerQueueEntry.PlayerStatus.Ready, false, null);
			this.teamView.DeepBroadcast(value2);
		}
		bool flag = false;
		// True only when the first loaded player is the local user.
		if (num > 0)
		{
			string text = this.m_partyData.GetPlayerData<string>(0, 0);
			if (text.CompareTo(Authentication.User.Instance().Username) == 0)
			{
				flag = true;
			}
		}
		if (this.m_playerCount > 0)
		{
			this.teamView.SetLargePlayerAvatar(flag);
		}
	}

	public void HandleMessage(object _event)
	{
		// DefaultPlaceholder triggers a full reload, while BoolFlag reruns only the host check.
		if (_event is DefaultPlaceholder)
		{
			this.RequestPlayersForStatusUpdate();
		}
		else if (_event is BoolFlag)
		{
			TaskRunner.Instance.Run(this.LoadPlayerProfiles());
		}
		PartyIconClickArgs clickArgs = _event as PartyIconClickArgs;
		if (clickArgs != null)
		{
			// An empty slot opens the invite popup.
			if (clickArgs.IconState == PartyIconState.AddMemberState)
			{
				this.teamView.Broadcast(this.m_emptyHandler);
				this.teamView.ShowPartyInviteForCustomGame(clickArgs.Widget);
				return;
			}
			if (clickArgs.IconState != PartyIconState.AddMemberState)
			{
				// Clicking another member opens that member's menu. Clicking your own icon offers
				// LeaveParty.
				if (clickArgs.Label.CompareTo(Authentication.User.Instance().Username) != 0)
				{
					this.teamView.Broadcast(this.m_emptyHandler);
					this.DisplayContextWindowForPartyMember(clickArgs.Widget, clickArgs.Label, clickArgs.IconState);
					return;
				}
				this.teamView.Broadcast(this.m_emptyHandler);
				this.teamView.ShowContextMenuForCustomGame(clickArgs.Widget, clickArgs.Label, PartyPopupMenuItems.LeaveParty);
			}
		}
	}

	private void DisplayContextWindowForPartyMember(UIWidget avatarGlowWidget, string playerName, PartyIconState state)
	{
		// A member whose invite is still pending can only have it cancelled; anyone else can be
		// removed.
		if (state == PartyIconState.MemberPendingAccept)
		{
			this.teamView.ShowContextMenuForCustomGame(avatarGlowWidget, playerName, PartyPopupMenuItems.CancelPendingInvitation);
			return;
		}
		this.teamView.ShowContextMenuForCustomGame(avatarGlowWidget, playerName, PartyPopupMenuItems.RemoveFromParty);
	}

	private IEnumerator LoadPlayerProfiles()
	{
		bool isLeader = false;
		CustomGameSessionRequest request = this.ServiceRequestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> task = new TaskService<GameSessionSnapshot>(request);
		yield return task;
		if (task.succeeded && task.result.session != null)
		{
			string text = task.result.session.hostName;
			// The local player counts as host when the session's hostName matches their username.
			// If the request fails, isLeader stays false, so the view is told the local player is
			// not the host.
			if (text == Authentication.User.Instance().Username)
			{
				isLeader = true;
			}
		}
		this.teamView.BuildSignalAndBubble();
		this.teamView.Broadcast(new LocalPlayerChanged(!isLeader));
		yield break;
	}

	private void RetryLoading()
	{
		TaskRunner.Instance.Run(this.LoadExistingPartyGameMode());
	}
}
