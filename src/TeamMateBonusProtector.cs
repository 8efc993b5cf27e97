/*
 * Counts cubes per target id and cube type while a recent hit on another target marks a pending
 * change. OnHitConfirmed records that target id and the time. ProcessCubeBatch caches a batch only
 * when its target differs from that id and the change is under 10 seconds old. Tallies are sent as
 * ProtectTeamMateBonusRequest and cleared in four cases: every 5 seconds from Tick, on forceSend,
 * on a world switch (queued as a task) and on the lifecycle event. Listeners are added after
 * injection and removed when the framework is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;

internal sealed class TeamMateBonusProtector : IInitialize, IWaitForFrameworkDestruction, ITickable
{
	private HitRegistrar m_teamChangeSource;

	private WorldSwitchNotifier m_worldSwitchSource;

	private INetworkCommandDispatcher m_networkRouter;

	private VoidEvent m_lifecycleSource;

	/// <summary>
	/// Starts at 0, so the first tick with cached data publishes. It is not reset when publishing
	/// happens by other paths, and it only counts down while data is cached.
	/// </summary>
	private float m_elapsedTimeSinceLastPublish;

	private TeamMateBonusProtector.PendingChange m_pendingChange;

	/// <summary>
	/// Outer key is the target player id; inner map counts cubes per cube type id.
	/// </summary>
	private Dictionary<int, Dictionary<uint, uint>> m_protectedHitsOtherPlayers = new Dictionary<int, Dictionary<uint, uint>>();

	public TeamMateBonusProtector()
	{
	}

	[Inject]
	internal HitRegistrar TeamChangeSource
	{
		private get
		{
			return this.m_teamChangeSource;
		}
		set
		{
			this.m_teamChangeSource = value;
		}
	}

	[Inject]
	internal WorldSwitchNotifier WorldSwitchSource
	{
		private get
		{
			return this.m_worldSwitchSource;
		}
		set
		{
			this.m_worldSwitchSource = value;
		}
	}

	[Inject]
	internal INetworkCommandDispatcher NetworkRouter
	{
		private get
		{
			return this.m_networkRouter;
		}
		set
		{
			this.m_networkRouter = value;
		}
	}

	[Inject]
	internal VoidEvent LifecycleSource
	{
		private get
		{
			return this.m_lifecycleSource;
		}
		set
		{
			this.m_lifecycleSource = value;
		}
	}

	private void OnWorldSwichMode(WorldSwitchMode mode)
	{
		((TaskCollection)this.WorldSwitchSource.GetTasks()).Add(this.PublishOnWorldSwitch());
	}

	public void OnDependenciesInjected()
	{
		this.WorldSwitchSource.AddModeChangedListener(new Action<WorldSwitchMode>(this.OnWorldSwichMode));
		this.TeamChangeSource.AddHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
		this.LifecycleSource.AddListener(new Action(this.PublishProtectedHitsForOtherPlayers));
	}

	public void OnFrameworkDestroyed()
	{
		// Fresh delegates still match the registered ones, because delegates compare equal by
		// target and method.
		this.WorldSwitchSource.RemoveModeChangedListener(new Action<WorldSwitchMode>(this.OnWorldSwichMode));
		this.TeamChangeSource.RemoveHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
		this.LifecycleSource.RemoveListener(new Action(this.PublishProtectedHitsForOtherPlayers));
	}

	public void Tick(float dt)
	{
		if (this.m_protectedHitsOtherPlayers.Count > 0)
		{
			this.m_elapsedTimeSinceLastPublish -= dt;
			if (this.m_elapsedTimeSinceLastPublish <= 0f)
			{
				this.PublishProtectedHitsForOtherPlayers();
				this.m_elapsedTimeSinceLastPublish = 5f;
			}
		}
	}

	public void ClearPendingChange()
	{
		// With no pending change, nothing is cached until the next qualifying hit.
		this.m_pendingChange = null;
	}

	public void ProcessCubeBatch(int targetPlayerID, FasterList<CubeEntity> data, bool forceSend)
	{
		// Batches for the pending id itself, or arriving with no pending change, are not cached,
		// but forceSend still publishes.
		if (this.m_pendingChange != null && this.m_pendingChange.GetTeamId() != targetPlayerID)
		{
			// Example: change recorded at 12.0 s; a batch at 21.5 s is cached, one at 22.0 s is
			// not.
			if ((DateTime.UtcNow - this.m_pendingChange.GetChangedAt()).TotalSeconds < 10.0)
			{
				this.CacheForOtherPlayers(data, targetPlayerID);
			}
		}
		if (forceSend)
		{
			this.PublishProtectedHitsForOtherPlayers();
		}
	}

	private void OnHitConfirmed(TargetingContext context)
	{
		// Each qualifying hit overwrites the id and time, restarting the 10-second window.
		if (context.hasTarget && context.sourceId != context.targetId)
		{
			if (this.m_pendingChange == null)
			{
				this.m_pendingChange = new TeamMateBonusProtector.PendingChange();
			}
			this.m_pendingChange.SetTeamId(context.targetId);
			this.m_pendingChange.SetChangedAt(DateTime.UtcNow);
		}
	}

	private IEnumerator PublishOnWorldSwitch()
	{
		this.PublishProtectedHitsForOtherPlayers();
		yield break;
	}

	private void PublishProtectedHitsForOtherPlayers()
	{
		// An empty cache sends nothing. Clearing after dispatch means each tally is sent once.
		if (this.m_protectedHitsOtherPlayers.Count > 0)
		{
			this.NetworkRouter.DispatchCommandOne(NetworkEvent.ProtectTeamMateBonusRequest, new LookupTableData(this.m_protectedHitsOtherPlayers));
			this.m_protectedHitsOtherPlayers.Clear();
		}
	}

	private void CacheForOtherPlayers(FasterList<CubeEntity> data, int targetPlayerID)
	{
		for (int i = 0; i < data.Count; i++)
		{
			CubeEntity cube = data[i];
			uint iD = cube.GetCubeData().cubeType.ID;
			Dictionary<uint, uint> dictionary = null;
			if (!this.m_protectedHitsOtherPlayers.TryGetValue(targetPlayerID, out dictionary))
			{
				dictionary = new Dictionary<uint, uint>();
				this.m_protectedHitsOtherPlayers.Add(targetPlayerID, dictionary);
			}
			if (!dictionary.ContainsKey(iD))
			{
				dictionary.Add(iD, 0u);
			}
			Dictionary<uint, uint> dictionary2;
			uint key;
			(dictionary2 = dictionary)[key = iD] = dictionary2[key] + 1u;
		}
	}

	private sealed class PendingChange
	{
		private int m_teamId;

		private DateTime m_changedAt;

		public PendingChange()
		{
		}

		public int GetTeamId()
		{
			return this.m_teamId;
		}

		public void SetTeamId(int teamId)
		{
			this.m_teamId = teamId;
		}

		public DateTime GetChangedAt()
		{
			return this.m_changedAt;
		}

		public void SetChangedAt(DateTime changedAt)
		{
			this.m_changedAt = changedAt;
		}
	}
}
