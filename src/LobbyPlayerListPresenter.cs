/*
 * Tracks lobby player list views, routes loaded avatar textures to per-name callbacks, and loads a
 * counter set. After injection it subscribes OnAvatarLoaded and requests the counters. Refresh
 * stores callbacks by name and asks ImageLoader for each texture, and the later AvatarLoadedEvent
 * picks the primary or secondary map by its avatar type. GetVersion returns one of the two loaded
 * counts, chosen by WorldSwitchController.IsRanked.
 */
using System.Collections.Generic;
using System;
using Battle;
using Svelto.Context;
using Svelto.Observer;
using Svelto.Observer.InterNamespace;
using Svelto.ServiceLayer;
using UnityEngine;
using Svelto.IoC;

internal sealed class LobbyPlayerListPresenter : ConfigurationService, IInitialize, IWaitForFrameworkDestruction
{
	private readonly List<LobbyPlayerListView> lobbyPlayers = new List<LobbyPlayerListView>();

	private Dictionary<string, Action<Texture2D>> primaryImageCallbacks = new Dictionary<string, Action<Texture2D>>();

	private Dictionary<string, Action<Texture2D>> secondaryImageCallbacks = new Dictionary<string, Action<Texture2D>>();

	/// <summary>
	/// Null until OnCountersLoaded runs, so GetVersion needs the load to have answered first.
	/// </summary>
	private CounterSet counters;

	[Inject]
	internal ServiceContext SceneBus
	{
		private get;
		set;
	}
	
	[Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory Requests
	{
		private get;
		set;
	}

	[Inject]
	internal ImageLoader ImageLoader
	{
		private get;
		set;
	}

	[Inject]
	internal AvatarObserverHub Observers
	{
		private get;
		set;
	}

	void IInitialize.OnDependenciesInjected()
	{
		((Observer<AvatarLoadedEvent, AvatarLoadedEvent>)this.Observers).AddAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
		this.LoadCounters();
	}

	private void OnAvatarLoaded(ref AvatarLoadedEvent avatarEvent)
	{
		// Primary events look only in the primary map and then return; any other type falls
		// through to the secondary map. Names with no stored callback are ignored.
		if (avatarEvent.avatarType == ClanAction.Primary)
		{
			if (this.primaryImageCallbacks.ContainsKey(avatarEvent.avatarName))
			{
				this.primaryImageCallbacks[avatarEvent.avatarName](avatarEvent.texture);
			}
			return;
		}
		if (this.secondaryImageCallbacks.ContainsKey(avatarEvent.avatarName))
		{
			this.secondaryImageCallbacks[avatarEvent.avatarName](avatarEvent.texture);
		}
	}

	public void AddPlayerList(LobbyPlayerListView item)
	{
		// A view that is already listed is ignored, so each view appears at most once.
		if (!this.lobbyPlayers.Contains(item))
		{
			this.lobbyPlayers.Add(item);
		}
	}

	public void RemovePlayerList(LobbyPlayerListView item)
	{
		if (this.lobbyPlayers.Contains(item))
		{
			this.lobbyPlayers.Remove(item);
		}
	}

	public void Refresh(Dictionary<string, Action<Texture2D>> playerPrimaryWeaponIcon, Dictionary<string, Action<Texture2D>> playerSecondaryWeaponIcon, LobbyPlayerListView player)
	{
		// Each callback is stored before its texture is requested, so an event raised during
		// LoadTexture can already find it. A name already stored by an earlier Refresh makes
		// Dictionary.Add throw.
		foreach (KeyValuePair<string, Action<Texture2D>> current in playerPrimaryWeaponIcon)
		{
			this.primaryImageCallbacks.Add(current.Key, current.Value);
			this.ImageLoader.LoadTexture(ClanAction.Primary, current.Key);
		}
		foreach (KeyValuePair<string, Action<Texture2D>> current2 in playerSecondaryWeaponIcon)
		{
			this.secondaryImageCallbacks.Add(current2.Key, current2.Value);
			this.ImageLoader.LoadTexture(ClanAction.Secondary, current2.Key);
		}
	}

	private void LoadCounters()
	{
		this.Requests.Create<LoadStatsRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<CounterSet>(this.OnCountersLoaded, LobbyPlayerListPresenter.OnCountersFailed)).Execute();
	}

	public uint GetVersion()
	{
		if (WorldSwitchController.IsRanked())
		{
			return this.counters.SecondCount;
		}
		return this.counters.FirstCount;
	}

	/// <summary>
	/// Unsubscribes with a new delegate to the same method, which matches the one added at
	/// injection.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		((Observer<AvatarLoadedEvent, AvatarLoadedEvent>)this.Observers).RemoveAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
	}

	private void OnCountersLoaded(CounterSet answer)
	{
		this.counters = answer;
	}

	private static void OnCountersFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}
}
