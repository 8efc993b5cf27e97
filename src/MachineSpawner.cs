/*
 * Builds a set of target machines from a serialized layout once the framework has initialized.
 * OnFrameworkInitialized sends a LoadLayoutRequest, and its answer starts a TaskRunner coroutine.
 * The coroutine creates two machines from the snapshot's Signature bytes, one per step, then one
 * target from its Payload bytes, and finally invokes the loaded listeners. Until then, GetMachine
 * throws for unbuilt indices and GetTarget returns null. Consumers therefore register with
 * AddLoadedListener before loading completes.
 */
using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class MachineSpawner : Svelto.Context.IWaitForFrameworkInitialization
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private MachineFactory objectFactory;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CubeObjectProvider machineRegistry;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Action loadedListeners = delegate { };

	/// <summary>
	/// Spawned machines keyed by their spawn index, 0 and 1.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, WeaponSessionData> machines = new System.Collections.Generic.Dictionary<int, WeaponSessionData>();

	private WeaponSessionData target;

	[Inject]
	public MachineFactory ObjectFactory
	{
		protected get
		{
			return this.objectFactory;
		}
		set
		{
			this.objectFactory = value;
		}
	}

	[Inject]
	public CubeObjectProvider MachineRegistry
	{
		protected get
		{
			return this.machineRegistry;
		}
		set
		{
			this.machineRegistry = value;
		}
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	/// <summary>
	/// Compare-and-swap loop that combines the listener onto the value just read. It retries if
	/// another thread replaced the field in the meantime, so concurrent adds are not lost.
	/// </summary>
	public void AddLoadedListener(System.Action listener)
	{
		System.Action action = this.loadedListeners;
		System.Action previous;
		do
		{
			previous = action;
			action = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.loadedListeners, (System.Action)System.Delegate.Combine(previous, listener), action);
		}
		while (action != previous);
	}

	/// <summary>
	/// Same compare-and-swap loop as AddLoadedListener, using Delegate.Remove; removing a listener
	/// that was never added leaves the invocation list unchanged.
	/// </summary>
	public void RemoveLoadedListener(System.Action listener)
	{
		System.Action action = this.loadedListeners;
		System.Action previous;
		do
		{
			previous = action;
			action = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.loadedListeners, (System.Action)System.Delegate.Remove(previous, listener), action);
		}
		while (action != previous);
	}

	/// <summary>
	/// Throws KeyNotFoundException for an index that has not been spawned yet.
	/// </summary>
	public WeaponSessionData GetMachine(int index)
	{
		return this.machines[index];
	}

	public WeaponSessionData GetTarget()
	{
		return this.target;
	}

	void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.RequestLayout();
	}

	private void RequestLayout()
	{
		LoadLayoutRequest request = this.RequestFactory.Create<LoadLayoutRequest>();
		request.SetAnswer(new ServiceAnswer<SerializedSnapshot>(new System.Action<SerializedSnapshot>(this.OnLayoutLoaded)));
		request.Execute();
	}

	private void StartSpawning(SerializedSnapshot snapshot)
	{
		TaskRunner.Instance.Run(this.SpawnMachines(snapshot));
	}

	[System.Diagnostics.DebuggerHidden]
	private IEnumerator SpawnMachines(SerializedSnapshot snapshot)
	{
		MachineSpawner.SpawnMachinesEnumerator enumerator = new MachineSpawner.SpawnMachinesEnumerator();
		enumerator.snapshot = snapshot;
		enumerator.owner = this;
		return enumerator;
	}

	/// <summary>
	/// Builds the model from raw bytes and lets the factory fill in the machine by ref. It then
	/// takes the first hit's root object as Root and the linker's bounds builder as Wielder, and
	/// deactivates the root so the machine starts inactive.
	/// </summary>
	private WeaponSessionData CreateMachine(int index, byte[] data, TargetType team, int layer)
	{
		WeaponSessionData machine = new WeaponSessionData();
		machine.Model = new MachineModel(data);
		machine.ShotIndex = index;
		ConnectionLinker link;
		this.ObjectFactory.BuildTargetMachine(ref machine, team, layer, out link);
		machine.Root = machine.Hits[0].rootObject;
		machine.Wielder = link.boundsBuilder;
		machine.Root.SetActive(false);
		return machine;
	}

	private void OnLayoutLoaded(SerializedSnapshot snapshot)
	{
		this.StartSpawning(snapshot);
	}

	private sealed class SpawnMachinesEnumerator : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
	{
		internal int index;

		internal SerializedSnapshot snapshot;

		internal WeaponSessionData machine;

		internal MachineSpawner owner;

		internal object current;

		internal bool disposed;

		internal int state;

		[System.Diagnostics.DebuggerHidden]
		public SpawnMachinesEnumerator()
		{
		}

		/// <summary>
		/// The first call (state 0) builds machine 0 and yields. The second (state 1) increments to
		/// 1, builds machine 1 and yields. The third reaches index 2, builds the target, notifies
		/// listeners and returns false.
		/// </summary>
		public bool MoveNext()
		{
			uint num = (uint)this.state;
			this.state = -1;
			switch (num)
			{
			case 0U:
				this.index = 0;
				break;
			case 1U:
				this.index++;
				break;
			default:
				return false;
			}
			if (this.index < 2)
			{
				Utility.Console.Log(StringLookup.Lookup(1458771380) + this.index);
				// Both machines share the Signature bytes, TeamBase and LayerIndex20; the target
				// below uses Payload, EqualizerCrystal and LayerIndex22.
				this.machine = this.owner.CreateMachine(this.index, this.snapshot.Signature, TargetType.TeamBase, PhysicsLayers.LayerIndex20);
				// The index is appended to each root name, so the two machines can be told apart
				// in the hierarchy.
				this.machine.Root.name = StringLookup.Lookup(1458771359) + this.index;
				// Add throws on a duplicate index, so this sequence completes only once per
				// spawner.
				this.owner.machines.Add(this.index, this.machine);
				this.current = null;
				if (!this.disposed)
				{
					this.state = 1;
				}
				return true;
			}
			Utility.Console.Log(StringLookup.Lookup(1458771343));
			this.owner.target = this.owner.CreateMachine(0, this.snapshot.Payload, TargetType.EqualizerCrystal, PhysicsLayers.LayerIndex22);
			this.owner.target.Root.name = StringLookup.Lookup(1458771446);
			// Listeners run once, after the target exists; any added later are never called by
			// this sequence.
			this.owner.loadedListeners();
			this.state = -1;
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		public void Dispose()
		{
			this.disposed = true;
			this.state = -1;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new System.NotSupportedException();
		}
	}
}
