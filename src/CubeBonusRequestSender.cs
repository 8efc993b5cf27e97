/// <summary>
/// Collects destroyed-block counts per player and type, then sends them as one bonus request after
/// 5 seconds or on a flush trigger.
/// </summary>
internal sealed class CubeBonusRequestSender : Svelto.IoC.IInitialize, Svelto.Ticker.Legacy.ITickable, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Ticker.Legacy.ITickableBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private WorldSwitchNotifier worldSwitchService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private WeaponTargetMap cubeTypeService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private VoidEvent lifecycleEvents;
	private bool hasPendingBonuses;
	private float elapsedSinceRecord;
	/// <summary>
	/// Keyed by player id, then by block type ID, mapping to the destroyed count.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>> destroyedCubes = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>>();
	[Svelto.IoC.Inject]
	internal INetworkCommandDispatcher NetworkService
	{
		private get
		{
			return this.networkService;
		}
		set
		{
			this.networkService = value;
		}
	}
	[Svelto.IoC.Inject]
	public WorldSwitchNotifier WorldSwitchService
	{
		private get
		{
			return this.worldSwitchService;
		}
		set
		{
			this.worldSwitchService = value;
		}
	}
	[Svelto.IoC.Inject]
	internal WeaponTargetMap CubeTypeService
	{
		private get
		{
			return this.cubeTypeService;
		}
		set
		{
			this.cubeTypeService = value;
		}
	}
	[Svelto.IoC.Inject]
	internal VoidEvent LifecycleEvents
	{
		private get
		{
			return this.lifecycleEvents;
		}
		set
		{
			this.lifecycleEvents = value;
		}
	}
	public void OnDependenciesInjected()
	{
		this.WorldSwitchService.AddModeChangedListener(new System.Action<WorldSwitchMode>(this.OnWorldSwitching));
		this.LifecycleEvents.AddListener(new System.Action(this.FlushBonuses));
	}
	public void OnFrameworkDestroyed()
	{
		this.WorldSwitchService.RemoveModeChangedListener(new System.Action<WorldSwitchMode>(this.OnWorldSwitching));
		this.LifecycleEvents.RemoveListener(new System.Action(this.FlushBonuses));
	}
	public void OnBonusIdle()
	{
	}
	/// <summary>
	/// An empty list changes nothing and does not start the 5-second timer.
	/// </summary>
	public void RecordCubeDestruction(int playerId, Svelto.DataStructures.FasterList<CubeEntity> cubes)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			CubeEntity cube = cubes[i];
			System.Collections.Generic.Dictionary<uint, uint> dictionary;
			if (!this.destroyedCubes.TryGetValue(playerId, out dictionary))
			{
				dictionary = new System.Collections.Generic.Dictionary<uint, uint>();
				this.destroyedCubes.Add(playerId, dictionary);
			}
			uint id = cube.GetCubeData().cubeType.ID;
			if (!dictionary.ContainsKey(id))
			{
				dictionary.Add(id, 0u);
			}
			dictionary[id] += 1u;
			this.hasPendingBonuses = true;
		}
	}
	public void Tick(float deltaSec)
	{
		if (this.hasPendingBonuses)
		{
			// The timer counts from when the first pending record arrived, not from the latest
			// one. Three kills spread over 5 seconds are sent together.
			this.elapsedSinceRecord += deltaSec;
			if (this.elapsedSinceRecord >= 5f)
			{
				this.FlushBonuses();
			}
		}
	}
	public void FlushBonuses()
	{
		// Flags are cleared before sending, so an empty flush still resets the timer.
		this.hasPendingBonuses = false;
		this.elapsedSinceRecord = 0f;
		if (this.destroyedCubes.Count > 0)
		{
			this.NetworkService.DispatchCommandOne(RCNetwork.Events.NetworkEvent.DestroyCubesBonusRequest, new DestroyCubesRequest(this.destroyedCubes));
			// Clear runs after dispatch, so the request must have finished with the dictionary
			// before this, or it sees it empty.
			this.destroyedCubes.Clear();
		}
	}
	private void OnWorldSwitching(WorldSwitchMode mode)
	{
		// The flush is queued as a task on the world-switch service instead of run inline, so it
		// executes within that service's switch sequence.
		this.WorldSwitchService.GetTasks().Add(this.FlushOnWorldSwitch());
	}
	private System.Collections.IEnumerator FlushOnWorldSwitch()
	{
		this.FlushBonuses();
		yield break;
	}
}
