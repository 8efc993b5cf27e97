using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class GameEntityDescriptor : Svelto.ECS.EntityDescriptor
{
	static readonly Svelto.ECS.INodeBuilder[] nodesToBuild;

	static GameEntityDescriptor()
	{
		nodesToBuild = new Svelto.ECS.INodeBuilder[] {
			new Svelto.ECS.NodeBuilder<EntityRemovalNode>(),
			new Svelto.ECS.NodeBuilder<PlayerNode10>(),
			new Svelto.ECS.NodeBuilder<EntityNodeWithParts>(),
			new Svelto.ECS.NodeBuilder<PlayerNode5>(),
			new Svelto.ECS.NodeBuilder<EntityNode3>(),
			new Svelto.ECS.NodeBuilder<PlayerProfileNode2>(),
			new Svelto.ECS.NodeBuilder<PlayerNode>(),
			new Svelto.ECS.NodeBuilder<SoundNode>(),
			new Svelto.ECS.NodeBuilder<StunnableNode>(),
			new Svelto.ECS.NodeBuilder<PlayerTargetNode>(),
			new Svelto.ECS.NodeBuilder<ReferenceNode>(),
			new Svelto.ECS.NodeBuilder<LobbyPlayerNode>(),
			new Svelto.ECS.NodeBuilder<ProfileNode>(),
			new Svelto.ECS.NodeBuilder<ComponentNode6>(),
			new Svelto.ECS.NodeBuilder<AvatarNode>(),
			new Svelto.ECS.NodeBuilder<MachineNode8>(),
			new Svelto.ECS.NodeBuilder<PlayerNode9>(),
			new Svelto.ECS.NodeBuilder<StatusNode2>(),
			new Svelto.ECS.NodeBuilder<TextureNode>(),
			new Svelto.ECS.NodeBuilder<MachineNode5>(),
			new Svelto.ECS.NodeBuilder<OwnerNode>()};
	}


	public GameEntityDescriptor(params object[] extraImplementors) : base(nodesToBuild, extraImplementors) {}
}

internal sealed class SaveStringCommand : Svelto.Command.IInjectableCommand<string>
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SoundEventQueue _storage;

	private string _value;

	[Svelto.IoC.InjectAttribute]
	internal SoundEventQueue Storage
	{
		private get { return this._storage; }
		set { this._storage = value; }
	}


	public void Execute()
	{
		this.Storage.Post(this._value);
	}

	public Svelto.Command.ICommand Inject(string param1)
	{
		this._value = param1;

		return this;
	}
}



internal sealed class ConnectionWatchdog : Svelto.Ticker.Legacy.ITickable
{
	enum ConnectionState
	{
		Connecting = 0,
		Connected = 1,
		Failed = 2,
		Passed = 3
	}


	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private NetworkClientBootstrap _connection;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Svelto.Command.ICommandFactory _commandFactory;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GuiScreenService _ticker;

	[Svelto.IoC.InjectAttribute]
	internal NetworkClientBootstrap Connection
	{
		private get { return this._connection; }
		set { this._connection = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal Svelto.Command.ICommandFactory CommandFactory
	{
		private get { return this._commandFactory; }
		set { this._commandFactory = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal GuiScreenService Ticker
	{
		private get { return this._ticker; }
		set { this._ticker = value; }
	}



	private float maximumWarpDuration = 10;

	private float _elapsed;

	private float _connectedAt;

	private int _packets;

	private string _serverName;

	private int _port;


	private ConnectionState _state = ConnectionState.Failed;


	internal void OnConnectionResult(bool connected)
	{
		if (connected)
		{
			// Recorded on every success so a later ping failure or timeout can report how long the
			// link stayed up.
			this._connectedAt = this._elapsed;

			if (this._state == ConnectionState.Failed)
			{
				this.Connection.Disconnect();

				return;
			}

			// Only the first success from Connecting starts the ping test; a repeat success while
			// Connected or Passed changes nothing.
			if (this._state == ConnectionState.Connecting)
			{
				this._state = ConnectionState.Connected;

				// Starts the first round of the connection test; retries then count packets toward
				// 40.
				this.CommandFactory.Build<TestConnectionCommand2>().Inject(10).Execute();
			}
		}

		else if (this._state == ConnectionState.Connecting)
		{
			var parameters = new System.Collections.Generic.Dictionary<string, string>();

			parameters["MapName"] = this._serverName  + ":" + this._port;
			Logger.LogError("MapFailedToJoin", string.Empty, null, parameters);
	
			this.Fail();
		}

		else if (this._state == ConnectionState.Connected)
		{
			var parameters = new System.Collections.Generic.Dictionary<string, string>();

			parameters["MapName"] = this._serverName  + ":" + this._port;
			// Seconds is time since the link came up, MaxSeconds the total time watched; for
			// example connected at 2.5 and failing at 7.0 gives 4.5 and 7.0.
			parameters["Seconds"] = (this._elapsed - this._connectedAt).ToString();
			parameters["MaxSeconds"] = this._elapsed.ToString();
			parameters["Packets"] = this._packets.ToString();
			Logger.LogError("FailedPing", string.Empty, null, parameters);
	
			this.Fail();
		}
	}

	/// <summary>
	/// Each retry counts as one packet. At 40 packets the connection passes; every tenth packet
	/// below that (10, 20, 30) starts another test round.
	/// </summary>
	internal void OnConnectionRetry()
	{
		// Retries that arrive after a failure only tear the connection down again and are not
		// counted.
		if (this._state == ConnectionState.Failed)
		{
			this.Connection.Disconnect();

			return;
		}

		this._packets++;
		if (this._packets >= 40)
		{
			this.Succeed();
		}
		else if (this._packets % 10 == 0)
		{
			this.CommandFactory.Build<TestConnectionCommand2>().Inject(10).Execute();
		}
	}

	/// <summary>
	/// Elapsed time only advances while Connecting or Connected, so Passed or Failed watchdogs stop
	/// counting and never time out twice.
	/// </summary>
	public void Tick(float deltaTotime)
	{
		if (this.IsWatching())
		{
			this._elapsed += deltaTotime;

			// The limit defaults to 10 seconds and can be replaced from the registry on each
			// Connect.
			if (this._elapsed >= this.maximumWarpDuration)
			{
				var parameters = new System.Collections.Generic.Dictionary<string, string>();

				parameters["MapName"] = this._serverName  + ":" + this._port;
				parameters["Mode"] = this._state.ToString();
				parameters[StringLookup.Lookup(1458726209)] = this._connectedAt.ToString();
				parameters["Packets"] = this._packets.ToString();
				Logger.LogError("FailedByTimeout", string.Empty, null, parameters);
				Utility.Console.Log("FailedByTimeout");

				this.Fail();
			}
		}
	}

	/// <summary>
	/// An empty or null server name is logged and reported, but the connect still goes ahead with
	/// it.
	/// </summary>
	internal void Connect(string a, int b, NetworkConfig ss)
	{
		if (string.IsNullOrEmpty(a))
		{
			string text = "[NetManager]";
			if(a != null )
			{
				Utility.Console.LogError(string.Format("{0} Invalid server name and port {1}", text, a));
			}
			else
			{
				Utility.Console.LogError(string.Format("{0} null server name and port", text));
			}		
			Dictionary<string, string> dictionary = new Dictionary<string, string>
			{
				{
					"reason",a
				}
			};
			Logger.LogError(text, null, null, dictionary);
		}

		// Registers StopWatching with the ticker so the watch can be ended from outside; Succeed,
		// Fail and StopWatching all unregister it.
		this.Ticker.AddScreenChanged(this.StopWatching);
		// All counters are reset before connecting so results from an earlier attempt never leak
		// into this one.
		this._state = ConnectionState.Connecting;
		this._packets = 0;
		this._connectedAt = 0;
		this._elapsed = 0;
		this.Connection.Connect(a, b, ss);
		this._serverName = a;
		this._port = b;

		long result;
		if (ValueRegistry.TryResolve<long>("MaximumWarpDuration", out result))
		{
			// The registry value is read as whole seconds and widened to float.
			this.maximumWarpDuration = (float)result;
		}
	}


	/// <summary>
	/// Ending the watch early counts as a failure but, unlike Fail, sends no toggle command.
	/// </summary>
	void StopWatching()
	{
		if (this.IsWatching())
		{
			this.Connection.Disconnect();
			this._state = ConnectionState.Failed;

			this.Ticker.RemoveScreenChanged(this.StopWatching);
		}
	}

	bool IsWatching()
	{
		return this._state == ConnectionState.Connected || this._state == ConnectionState.Connecting;
	}

	/// <summary>
	/// Passed is set before the teardown so any late callback sees a finished state and is ignored.
	/// </summary>
	void Succeed()
	{
		this.CommandFactory.Build<ToggleCommand>().Inject(true).Execute();
		this._state = ConnectionState.Passed;

		this.Connection.Disconnect();
		this.Ticker.RemoveScreenChanged(this.StopWatching);

		Utility.Console.Log("Warp Connected");
	}

	void Fail ()
	{
		this.CommandFactory.Build<ToggleCommand>().Inject(false).Execute();
		this._state = ConnectionState.Failed;

		this.Connection.Disconnect();
		this.Ticker.RemoveScreenChanged(this.StopWatching);
	}
}

/// <summary>
/// Holds the cubes chosen for purchase per type and keeps per-rarity value and CPU totals in step
/// with them. Every change to the list ends with RecalculateTotals.
/// </summary>
internal sealed class CubeInventory : Svelto.IoC.IInitialize
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeCatalog _cubeDatabase;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ICubeValueProvider _cubeSpecs;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private AppConfig _cubeStorage;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Svelto.ServiceLayer.IServiceRequestFactory _serviceRequests;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ITimestampListener _cubeSlots;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Svelto.Factories.IGameObjectFactory _gameObjects;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Action<uint, long> _onProgress = delegate { };

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Action _onComplete = delegate { };

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Action _onOverflow = () => { };

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Action _onFailure = delegate { };

	Dictionary<CubeTypeID, uint> _cubes = new Dictionary<CubeTypeID, uint>();

	UnityEngine.GameObject _loadingScreen;

	Action _onValidated;

	/// <summary>
	/// One slot per CubeRarity value; rarities are used directly as indices, so the enum must run
	/// from zero without gaps.
	/// </summary>
	long[] _valueByRarity = new long[Enum.GetValues(typeof(Loot.CubeRarity)).Length];

	long[] _cpuByRarity = new long[Enum.GetValues(typeof(Loot.CubeRarity)).Length];

	[Svelto.IoC.InjectAttribute]
	internal CubeCatalog CubeDatabase
	{
		private get { return this._cubeDatabase; }
		set { this._cubeDatabase = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal ICubeValueProvider CubeSpecs
	{
		private get { return this._cubeSpecs; }
		set { this._cubeSpecs = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal AppConfig CubeStorage
	{
		private get { return this._cubeStorage; }
		set { this._cubeStorage = value; }
	}
	[Svelto.IoC.InjectAttribute]
	internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequests
	{
		private get { return this._serviceRequests; }
		set { this._serviceRequests = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal ITimestampListener CubeSlots
	{
		private get { return this._cubeSlots; }
		set { this._cubeSlots = value; }
	}

	[Svelto.IoC.InjectAttribute]
	internal Svelto.Factories.IGameObjectFactory GameObjects
	{
		private get { return this._gameObjects; }
		set { this._gameObjects = value; }
	}



	/// <summary>
	/// Listener add and remove use a compare-exchange loop so concurrent callers never lose each
	/// other's delegate; the loop repeats until the swap sees an unchanged field.
	/// </summary>
	public void AddProgressListener(System.Action<uint, long> hf)
	{
		System.Action<uint, long> tmp = this._onProgress;
		System.Action<uint, long> tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onProgress, (System.Action<uint, long>) System.Delegate.Combine(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}

	public void RemoveProgressListener(System.Action<uint, long> hf)
	{
		System.Action<uint, long> tmp = this._onProgress;
		System.Action<uint, long> tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onProgress, (System.Action<uint, long>) System.Delegate.Remove(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}
	public void AddCompleteListener(System.Action hf)
	{
		System.Action tmp = this._onComplete;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onComplete, (System.Action) System.Delegate.Combine(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}

	public void RemoveCompleteListener(System.Action hf)
	{
		System.Action tmp = this._onComplete;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onComplete, (System.Action) System.Delegate.Remove(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}

	public void AddOverflowListener(System.Action hf)
	{
		System.Action tmp = this._onOverflow;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onOverflow, (System.Action) System.Delegate.Combine(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}

	public void RemoveOverflowListener(System.Action hf)
	{
		System.Action tmp = this._onOverflow;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onOverflow, (System.Action) System.Delegate.Remove(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}
	public void AddFailureListener(System.Action hf)
	{
		System.Action tmp = this._onFailure;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onFailure, (System.Action) System.Delegate.Combine(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}

	public void RemoveFailureListener(System.Action hf)
	{
		System.Action tmp = this._onFailure;
		System.Action tmp2;
		do
		{
			tmp2 = tmp;
			tmp = System.Threading.Interlocked.CompareExchange(ref this._onFailure, (System.Action) System.Delegate.Remove(tmp2, hf), tmp);
		} while (tmp != tmp2);
	}


	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		// Server-side count changes can shrink the purchase list, so the inventory subscribes
		// before any totals are used.
		this.CubeStorage.SubscribeCubeAdded(new System.Action<CubeTypeID, uint>(this.OnCubeCountChanged));

		for (int i = 0; i < this._valueByRarity.Length; i++)
		{
			this._valueByRarity[i] =  0;
			this._cpuByRarity[i] =  0;
		}
	}

	/// <summary>
	/// If stored stock falls below what is queued for purchase, the queued amount is cut down to
	/// the new total, and removed entirely at zero.
	/// </summary>
	void OnCubeCountChanged(CubeTypeID cubeTypeID,  uint newTotalAmount)
	{
		var amountBeingPurchased = GetCubeCount(cubeTypeID);
		if (amountBeingPurchased > newTotalAmount)
		{
			this._cubes[cubeTypeID] = newTotalAmount;
			
			if (newTotalAmount == 0)
			{
				this._cubes.Remove(cubeTypeID);
			}
		}

		RecalculateTotals();
	}



	public  uint GetCubeCount(CubeTypeID cubeTypeID)
	{
		if(!this._cubes.ContainsKey(cubeTypeID))
			return 0;
		
		return this._cubes[cubeTypeID];
	}

	public  long GetTotalValue()
	{
		long total = 0;

		for (int i = 0; i < _valueByRarity.Length; i++)
		{
			total += _valueByRarity[i];
		}

		return total;
	}

	public  long GetCpuRating(Loot.CubeRarity rarity)
	{
		return this._cpuByRarity[(int) rarity];
	}

	public  long GetValueByRarity(Loot.CubeRarity rarity)
	{
		return this._valueByRarity[(int) rarity];
	}

	/// <summary>
	/// Removing more than is queued leaves zero and drops the entry; a type that is not queued only
	/// triggers a recalculation.
	/// </summary>
	public  void RemoveCubes(CubeTypeID qcs, uint demandedAmount)
	{
		if (this._cubes.ContainsKey(qcs))
		{
			var purchaseList = this._cubes[qcs];
			// Subtraction is done in uint and cast to int; for example 3 minus 5 wraps to a large
			// uint whose int cast is -2, which the clamp turns into 0.
			var newPurchaseListAmount = (uint) UnityEngine.Mathf.Clamp((int)(purchaseList - demandedAmount), 0, Int32.MaxValue);
			this._cubes[qcs] = newPurchaseListAmount;
			if (this._cubes[qcs] == 0)
			{
				this._cubes.Remove(qcs);
			}
		}

		RecalculateTotals();
	}

	/// <summary>
	/// Adding fails when the queued amount would exceed stock. Types with a positive priority must
	/// also keep at least that many cubes left; breaking that raises the overflow event and adds
	/// nothing.
	/// </summary>
	public  bool TryAddCubes(CubeTypeID cubeTypeID, uint demandedAmount)
	{
		var amountBeingPurchased = GetCubeCount(cubeTypeID);
		var availableCargoShipSpace = this.CubeStorage.GetCubeCapacity(cubeTypeID);
		
		if (amountBeingPurchased + demandedAmount > availableCargoShipSpace)
		{
			return false;
		}

		var currentCargoHullPriority = this.CubeSpecs.GetServerRecycleCost(cubeTypeID);
		if (currentCargoHullPriority > 0)
		{
			var totalCargoCubes = this.CubeStorage.GetCubeCount(cubeTypeID);
			// For example 20 total, 5 queued and 10 more demanded leaves 5; with a priority of 8
			// the add is refused.
			var remainingCargoCubes = totalCargoCubes - (amountBeingPurchased + demandedAmount);
			if (remainingCargoCubes < currentCargoHullPriority)
			{
				this._onOverflow();
				return false;
			}
		}

		if (!this._cubes.ContainsKey(cubeTypeID))
		{
			this._cubes.Add(cubeTypeID, demandedAmount);
		}
		else
		{
			this._cubes[cubeTypeID] += demandedAmount;
		}

		RecalculateTotals();
		return true;
	}

	/// <summary>
	/// Totals are rebuilt from scratch each time, so they can never drift from the list.
	/// </summary>
	public void RecalculateTotals()
	{
		for (int i = 0; i < _valueByRarity.Length; i++)
		{
			this._cpuByRarity[i] = 0;
			this._valueByRarity[i] = 0;
		}

		foreach(var keyValuePair in this._cubes)
		{
			var amount = keyValuePair.Value;
			var cubeTypeID = keyValuePair.Key;
			var targetRarity = this.CubeSpecs.GetCubeRarity(cubeTypeID);

			var lootTokenValue = this.CubeSpecs.GetRecycleCost(cubeTypeID) * amount;
			this._valueByRarity[(int) targetRarity] += lootTokenValue;

			var data = this.CubeDatabase.GetCubeTypeData(cubeTypeID);
			this._cpuByRarity[(int) targetRarity] += data.cubeData.cpuRating * amount;
		}
	}

	public uint GetTotalCount()
	{
		uint materialCountr = 0;

		foreach(var keyValuePair in this._cubes)
		{
			materialCountr += keyValuePair.Value;
		}

		return materialCountr;
	}


	#region Controller

	void ShowLoadingScreen()
	{
		this._loadingScreen = this.GameObjects.Build("LoadingScreen");
		this._loadingScreen.name = "CS-Load";
		this._loadingScreen.SetActive(true);

		GenericLoadingScreen genericLoadingScreen = this._loadingScreen.GetComponent<GenericLoadingScreen>();
		genericLoadingScreen.text = StringTableBase<StringTable>.Instance.GetString("ui_validating_purchase");
	}

	void HideUI()
	{
		UnityEngine.Object.Destroy(this._loadingScreen);
		this._loadingScreen = null;
	}

	void ShowFatalError(Svelto.ServiceLayer.ServiceBehaviour behaviour)
	{
		ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, StringTableBase<StringTable>.Instance.GetString("ui_quit"), UnityEngine.Application.Quit), null, true);
	}

	public void NotifyFailure()
	{
		this._onFailure();
	}

	/// <summary>
	/// An empty list plays the error sound instead of raising progress.
	/// </summary>
	public void Commit()
	{
		var necessaryMaterial = GetTotalCount();

		RecalculateTotals();

		var cost = GetTotalValue();

		if (necessaryMaterial == 0)
		{
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
			return;
		}
		this._onProgress(necessaryMaterial, cost);
	}

	public void Confirm()
	{
		var necessaryMaterial = GetTotalCount();
		if (necessaryMaterial == 0)
		{
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
			return;
		}
		this._onComplete();
	}

	public void Clear()
	{
		Utility.Console.Log("ClearPurchaseList");
		this._cubes.Clear();
		RecalculateTotals();
	}

	/// <summary>
	/// Does nothing when the list is empty. The stored callback is run both after a stock mismatch
	/// and after a successful purchase, but not after a fatal error or a failed request.
	/// </summary>
	public void ValidateAndCommit(System.Action a)
	{
		if (GetTotalCount() == 0)
		{
			return;
		}
		
		this._onValidated = a;
		ShowLoadingScreen();
		ValidatePurchaseList(() => {
			foreach (var keyValuePair in _cubes)
			{
				var qcs = keyValuePair.Key;

				var existingCubeAmount = 0U;
				
				if (this.CubeStorage.HasCube(qcs))
				{
					existingCubeAmount = this.CubeStorage.GetCubeCapacity(qcs);
				}

				// Each queued type must still be covered by stored stock; the first shortfall
				// shows an error, clears the list and stops without submitting.
				if (existingCubeAmount >= keyValuePair.Value)
				{
					continue;
				}
				
				HideUI();
				ErrorReporter.pdg(new DialogOptions(
					StringTableBase<StringTable>.Instance.GetString("uipurchaseerrorbody"),
					StringTableBase<StringTable>.Instance.GetString("uipurchaseerrorbody2")), null, true);
				Clear ();
				this._onValidated();
				return;
			}
			
		 	SubmitPurchase();
		});
	}

	void ValidatePurchaseList(System.Action onSuccess)
	{
		this.CubeStorage.Reload(onSuccess);
	}

	/// <summary>
	/// Sends amounts keyed by the raw type ID, since the request takes a uint-keyed dictionary.
	/// </summary>
	void SubmitPurchase()
	{
		var cubeAmountByID = new Dictionary<uint, uint>();
		foreach (var keyValuePair in this._cubes)
		{
			cubeAmountByID[keyValuePair.Key.ID] = keyValuePair.Value;
		}
	
		var purchaseAmmunationCacheQuery = this.ServiceRequests.Create<CubeSyncRequest, Dictionary<uint, uint>>(cubeAmountByID);
		purchaseAmmunationCacheQuery.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<PlayerSlotMapping>(OnPurchaseSucceeded, OnPurchaseFailed));
	
		purchaseAmmunationCacheQuery.Execute();
	}

	void OnPurchaseSucceeded(PlayerSlotMapping result)
	{
		HideUI();

		// A failure while applying the server result is treated as fatal and offers only quitting;
		// the list is not cleared in that case.
		try
		{
			UpdateLocalCache(result);
			// Analytics reads the list before Clear empties it, so this must stay ahead of Clear.
			MakeNewDemandToAnalytics();
		}
		catch (Exception e)
		{
			Utility.Console.LogError("eIE() exception: " + e.Message);
			Utility.Console.LogError(e.StackTrace);

			Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour = new Svelto.ServiceLayer.ServiceBehaviour("serverApiErrorTitle", "serverApiError");
			ShowFatalError (serviceBehaviour);
			return;
		}

		Clear ();
		this._onValidated();
	}

	private void MakeNewDemandToAnalytics()
	{
		long totalValue = 0;
		uint totalAmount = 0;

		foreach (KeyValuePair<CubeTypeID, uint> current in _cubes)
		{
			totalAmount += current.Value;
			var target = current.Key;
			long num = this.CubeSpecs.GetRecycleCost(target) * current.Value;
			totalValue += num;
		}

		AnalyticsEvents.SendCubesRecycled(totalValue, totalAmount);
	}

	void UpdateLocalCache(PlayerSlotMapping result)
	{
		this.CubeSlots.RefreshTimestamp(null);

		foreach(KeyValuePair<uint, uint> keyValuePair in result.slots)
		{
			var qcs = new CubeTypeID(keyValuePair.Key);
			this.CubeStorage.SetCubeCount(qcs, keyValuePair.Value);
		}
	}

	private void OnPurchaseFailed (Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour)
	{
		HideUI();

		string message1 = StringTableBase<StringTable>.Instance.GetString ("serviceLayerAlternative");

		// The retry choice shows the loading screen again before rerunning the request, because it
		// was hidden above.
		ErrorReporter.pdg(new DialogOptions(serviceBehaviour.errorTitle,serviceBehaviour.errorBody, message1, serviceBehaviour.alternativeText, () => {
			ShowLoadingScreen();
			serviceBehaviour.MainBehaviour();
		}, serviceBehaviour.Alternative), null, true);
	}
	#endregion
}

internal sealed class ParticleSoundEngine : Svelto.ECS.SingleNodeEngine<MountNode>, Svelto.ECS.IQueryableNodeEngine
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Svelto.ECS.IEngineNodeDB _nodesDB;

	readonly Svelto.DataStructures.FasterList<MountNode> _activeNodes;
	readonly Svelto.Tasks.ITaskRoutine _soundRoutine;

	public ParticleSoundEngine()
	{
		this._activeNodes = new Svelto.DataStructures.FasterList<MountNode>();
		this._soundRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(PlaySounds);
	}


	Svelto.ECS.IEngineNodeDB GetNodesDB()
	{
		return this._nodesDB;
	}

	public Svelto.ECS.IEngineNodeDB nodesDB { set { this._nodesDB = value; } }


	/// <summary>
	/// Nodes already enabled when added are counted at once; removal always counts as disabled so
	/// the list never keeps a removed node.
	/// </summary>
	protected override void Add(MountNode node)
	{
		node.jcd.isPartEnabled.NotifyOnValueSet(OnPartEnabledChanged);
		OnPartEnabledChanged(node.ID, node.jcd.enabled);
	}

	protected override void Remove(MountNode node)
	{
		node.jcd.isPartEnabled.StopNotify(OnPartEnabledChanged);
		OnPartEnabledChanged(node.ID, false);
	}


	private void OnPartEnabledChanged(int id, bool enabled)
	{
		var nodeByID = GetNodesDB().QueryNode<MountNode>(id);

		if (enabled)
		{
			this._activeNodes.Add(nodeByID);

			// The sound routine runs only while at least one part is enabled; it starts on the
			// first and stops after the last.
			if (this._activeNodes.Count == 1)
			{
				this._soundRoutine.Start(null, null);
			}
		}
		else
		{
			this._activeNodes.Remove(nodeByID);

			if (this._activeNodes.Count == 0)
			{
				this._soundRoutine.Stop();
			}
		}
	}

	/// <summary>
	/// Plays the node's sound whenever its particle count drops between frames, which is taken as
	/// particles expiring.
	/// </summary>
	IEnumerator PlaySounds()
	{ 
		while (true)
		{
			var count = this._activeNodes.Count;

			for (int i = 0; i < count; i++)
			{
				var mountNode = this._activeNodes[i];

				var particleSystem2 = mountNode.jcc;

				var particleCount = particleSystem2.particleSys.particleCount;
				if (particleCount < particleSystem2.previousParticleNumber)
				{
					Fabric.EventManager.Instance.PostEvent(particleSystem2.soundToPlay, Fabric.EventAction.PlaySound, null, particleSystem2.particleSys.gameObject);
				}
				particleSystem2.previousParticleNumber = particleCount;
			}

			yield return null;
		}
	}
}

internal sealed class ProfileNode : Svelto.ECS.NodeWithID
{
	public IProfileComponent profile;

	public BodyData settings;
}


internal abstract class ChatEventBase : WeakEventBroadcaster
{
	public abstract ChatServiceLayer.Photon.ChatEventCode GetChatEventCode();

	protected ChatEventBase() { }

	/// <summary>
	/// Returns the chat event code as a byte instead of a count of listeners.
	/// </summary>
	public override int GetListenerCount()
	{
		return (byte) this.GetChatEventCode();
	}
}
