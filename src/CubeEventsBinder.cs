/// <summary>
/// Sends block add and remove events, type changes and grid changes to the block caches and
/// services.
/// </summary>
internal sealed class CubeEventsBinder : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeEventsSource cubeEventsSource;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeRegistry2 cubeRegistry;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeCache cubeStateService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeColorManager cubeLifecycleService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeTypeEvents cubeTypeEvents;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeRotationService gridEvents;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private VisibleCubeTracker cubeStorage;
	[Svelto.IoC.Inject]
	internal CubeEventsSource CubeEventsSource
	{
		private get
		{
			return this.cubeEventsSource;
		}
		set
		{
			this.cubeEventsSource = value;
		}
	}
	[Svelto.IoC.Inject]
	internal CubeRegistry2 CubeRegistry
	{
		private get
		{
			return this.cubeRegistry;
		}
		set
		{
			this.cubeRegistry = value;
		}
	}
	[Svelto.IoC.Inject]
	internal CubeCache CubeStateService
	{
		private get
		{
			return this.cubeStateService;
		}
		set
		{
			this.cubeStateService = value;
		}
	}
	[Svelto.IoC.Inject]
	internal CubeColorManager CubeLifecycleService
	{
		private get
		{
			return this.cubeLifecycleService;
		}
		set
		{
			this.cubeLifecycleService = value;
		}
	}
	[Svelto.IoC.Inject]
	internal CubeTypeEvents CubeTypeEvents
	{
		private get
		{
			return this.cubeTypeEvents;
		}
		set
		{
			this.cubeTypeEvents = value;
		}
	}
	[Svelto.IoC.Inject]
	internal CubeRotationService GridEvents
	{
		private get
		{
			return this.gridEvents;
		}
		set
		{
			this.gridEvents = value;
		}
	}
	[Svelto.IoC.Inject]
	internal VisibleCubeTracker CubeStorage
	{
		private get
		{
			return this.cubeStorage;
		}
		set
		{
			this.cubeStorage = value;
		}
	}
	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		// Each subscribe call here has a matching unsubscribe in OnFrameworkDestroyed with an
		// equal delegate.
		this.CubeEventsSource.SubscribeSpawned(new System.Action<CubeEntity>(this.OnCubeAdded));
		this.CubeEventsSource.SubscribeDespawned(new System.Action<CubeEntity>(this.OnCubeRemoved));
		this.CubeTypeEvents.icl(new System.Action<uint>(this.OnCubeTypeChanged));
		this.GridEvents.aepu(new System.Action<Int3>(this.OnGridChanged));
	}
	private void OnGridChanged(Int3 position)
	{
		// A grid change and a type change call different registry methods but refresh the state
		// service the same way.
		this.CubeRegistry.Refresh();
		this.CubeStateService.ajct();
	}
	public void OnFrameworkDestroyed()
	{
		this.CubeEventsSource.UnsubscribeSpawned(new System.Action<CubeEntity>(this.OnCubeAdded));
		this.CubeEventsSource.UnsubscribeDespawned(new System.Action<CubeEntity>(this.OnCubeRemoved));
		this.CubeTypeEvents.icm(new System.Action<uint>(this.OnCubeTypeChanged));
		this.GridEvents.aepv(new System.Action<Int3>(this.OnGridChanged));
	}
	private void OnCubeTypeChanged(uint cubeTypeId)
	{
		this.CubeRegistry.Refresh();
		this.CubeStateService.ajct();
	}
	/// <summary>
	/// On removal the state service goes first, then the color service and registry, and storage
	/// releases the block last. Each service still sees a live block.
	/// </summary>
	private void OnCubeRemoved(CubeEntity cube)
	{
		this.CubeStateService.ajcp(cube);
		this.CubeLifecycleService.OnCubeRemoved(cube);
		this.CubeRegistry.kmx(cube);
		this.CubeStorage.ReleaseCube(cube);
	}
	/// <summary>
	/// On add the block is registered before the color is applied.
	/// </summary>
	private void OnCubeAdded(CubeEntity cube)
	{
		this.CubeStateService.ajcr(cube);
		this.CubeRegistry.kmy(cube);
		this.CubeLifecycleService.ApplyCubeColor(cube);
	}
}
