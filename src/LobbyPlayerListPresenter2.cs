/*
 * Feeds lobby player list views. Join and leave events fan out to every registered view. Avatar
 * textures are requested by player name and delivered to callbacks kept in separate ally and enemy
 * dictionaries. A CounterSet is loaded once dependencies are injected, and GetVersion exposes one
 * of its two counts depending on whether the world is ranked. Subscriptions made in
 * OnDependenciesInjected are removed in OnFrameworkDestroyed.
 */
using Battle;
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class LobbyPlayerListPresenter2 : IInitialize, IWaitForFrameworkDestruction, ConfigurationService
{
	public LobbyPlayerListPresenter2()
	{
		// This is evaluated once here, so isEnabled is true only when the target is not
		// multiplayer, and it is not refreshed later.
		this.SetEnabled(!WorldSwitchController.IsMultiplayerTarget());
	}

	[Inject]
	internal PlayerEventHub PlayerJoinedSource
	{
		private get;
		set;
	}

	[Inject]
	internal ServiceContext PlayerDataSource
	{
		private get;
		set;
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get;
		set;
	}

	[Inject]
	internal ImageLoader ImageSlotRegistry
	{
		private get;
		set;
	}

	[Inject]
	internal AvatarObserverHub PlayerStateObserver
	{
		private get;
		set;
	}

	private void SetEnabled(bool enabled)
	{
		this.isEnabled = enabled;
	}

	public bool IsEnabled()
	{
		return this.isEnabled;
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.PlayerJoinedSource.AddRefreshed(new Action<LoadRequest>(this.HandlePlayerJoined));
		this.PlayerJoinedSource.AddItemSelected(new Action<ChannelInfo>(this.HandlePlayerLeft));
		this.PlayerStateObserver.AddAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
		// Counts are loaded asynchronously, so GetVersion returns the default CounterSet
		// until the answer arrives.
		this.LoadCounts();
	}

	/// <summary>
	/// Any avatar type other than AllyTeamMember is looked up among enemies. Names with no
	/// registered callback are ignored, and callbacks stay registered after firing.
	/// </summary>
	private void OnAvatarLoaded(ref AvatarLoadedEvent avatarEvent)
	{
		if (avatarEvent.avatarType == ClanAction.AllyTeamMember)
		{
			if (this.allyCallbacks.ContainsKey(avatarEvent.avatarName))
			{
				this.allyCallbacks[avatarEvent.avatarName](avatarEvent.texture);
			}
		}
		else if (this.enemyCallbacks.ContainsKey(avatarEvent.avatarName))
		{
			this.enemyCallbacks[avatarEvent.avatarName](avatarEvent.texture);
		}
	}

	public void AddPlayerList(LobbyPlayerListView view)
	{
		this.playerViews.Add(view);
		// Views are shown only for multiplayer targets, which is the opposite of the isEnabled
		// flag.
		view.gameObject.SetActive(WorldSwitchController.IsMultiplayerTarget());
	}

	public void RemovePlayerList(LobbyPlayerListView view)
	{
		this.playerViews.Remove(view);
	}

	/// <summary>
	/// Passes the request's Label and Descriptor to every view in registration order.
	/// </summary>
	internal void HandlePlayerJoined(LoadRequest request)
	{
		for (int i = 0; i < this.playerViews.Count; i++)
		{
			this.playerViews[i].PlayerJoined(request.Label, request.Descriptor);
		}
	}

	internal void HandlePlayerLeft(ChannelInfo channelInfo)
	{
		for (int i = 0; i < this.playerViews.Count; i++)
		{
			this.playerViews[i].PlayerLeft(channelInfo.Title);
		}
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException for a name already registered, and entries are never
	/// removed, so refreshing the same player twice fails. The load type chosen per name decides
	/// which dictionary OnAvatarLoaded later searches.
	/// </summary>
	public void Refresh(Dictionary<string, Action<Texture2D>> allies, Dictionary<string, Action<Texture2D>> enemies, LobbyPlayerListView view)
	{
		foreach (KeyValuePair<string, Action<Texture2D>> keyValuePair in allies)
		{
			this.allyCallbacks.Add(keyValuePair.Key, keyValuePair.Value);
			this.ImageSlotRegistry.LoadTexture(ClanAction.AllyTeamMember, keyValuePair.Key);
		}
		foreach (KeyValuePair<string, Action<Texture2D>> keyValuePair2 in enemies)
		{
			this.enemyCallbacks.Add(keyValuePair2.Key, keyValuePair2.Value);
			this.ImageSlotRegistry.LoadTexture(ClanAction.EnemyTeamMember, keyValuePair2.Key);
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.PlayerStateObserver.RemoveAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
		this.PlayerJoinedSource.RemoveRefreshed(new Action<LoadRequest>(this.HandlePlayerJoined));
		this.PlayerJoinedSource.RemoveItemSelected(new Action<ChannelInfo>(this.HandlePlayerLeft));
	}

	private void LoadCounts()
	{
		this.RequestFactory.Create<LoadStatsRequest>().SetAnswer(new ServiceAnswer<CounterSet>(new Action<CounterSet>(this.OnCountsLoaded), new Action<ServiceBehaviour>(LobbyPlayerListPresenter2.OnLoadFailed))).Execute();
	}

	/// <summary>
	/// Ranked worlds read SecondCount, and all others read FirstCount.
	/// </summary>
	public uint GetVersion()
	{
		if (WorldSwitchController.IsRanked())
		{
			return this.counts.SecondCount;
		}
		return this.counts.FirstCount;
	}

	private void OnCountsLoaded(CounterSet counterSet)
	{
		this.counts = counterSet;
	}

	/// <summary>
	/// On failure, counts keeps its previous value.
	/// </summary>
	private static void OnLoadFailed(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}

	private readonly List<LobbyPlayerListView> playerViews = new List<LobbyPlayerListView>();

	public Action NoOpCallback = delegate()
	{
	};

	private Dictionary<string, Action<Texture2D>> allyCallbacks = new Dictionary<string, Action<Texture2D>>();

	private Dictionary<string, Action<Texture2D>> enemyCallbacks = new Dictionary<string, Action<Texture2D>>();

	private bool isEnabled;

	private CounterSet counts;
}
