/*
 * Accumulates per-entity counts of healed cube types and sends them to the server as one
 * heal-cubes bonus request. Recording a heal starts a five-second countdown that Tick runs down.
 * The frame signal and a task queued on each world switch can also flush the batch early. Each
 * flush sends the whole dictionary and then clears it, so nothing is sent while no cubes are
 * pending. Listeners are added once dependencies are injected and removed when the framework is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

internal sealed class HealCubesBonusRequester : ITickable, IInitialize, IWaitForFrameworkDestruction, ITickableBase
{
	public HealCubesBonusRequester()
	{
		this.healedCubes = new Dictionary<int, Dictionary<uint, uint>>();
		this.sendTimer = -1f;
	}

	[Inject]
	public WorldSwitchNotifier WorldSwitches
	{
		private get
		{
			return this.worldSwitches;
		}
		set
		{
			this.worldSwitches = value;
		}
	}

	[Inject]
	public INetworkCommandDispatcher NetworkSender
	{
		private get
		{
			return this.networkSender;
		}
		set
		{
			this.networkSender = value;
		}
	}

	[Inject]
	internal VoidEvent FrameSignals
	{
		private get
		{
			return this.frameSignals;
		}
		set
		{
			this.frameSignals = value;
		}
	}

	public void OnDependenciesInjected()
	{
		this.WorldSwitches.AddModeChangedListener(new Action<WorldSwitchMode>(this.OnWorldSwitch));
		this.FrameSignals.AddListener(new Action(this.SendPendingBonus));
	}

	public void OnFrameworkDestroyed()
	{
		this.WorldSwitches.RemoveModeChangedListener(new Action<WorldSwitchMode>(this.OnWorldSwitch));
		this.FrameSignals.RemoveListener(new Action(this.SendPendingBonus));
	}

	private void OnWorldSwitch(WorldSwitchMode mode)
	{
		// The queued enumerator flushes the pending counts the first time the world-switch task
		// runner advances it.
		this.WorldSwitches.GetTasks().Add(this.SendDelayed());
	}

	public void RecordHealedCubes(int entityId, FasterList<CubeEntity> cubes)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			CubeEntity cube = cubes[i];
			Dictionary<uint, uint> dictionary = null;
			if (!this.healedCubes.TryGetValue(entityId, out dictionary))
			{
				dictionary = new Dictionary<uint, uint>();
				this.healedCubes.Add(entityId, dictionary);
			}
			uint id = cube.GetCubeData().cubeType.ID;
			if (!dictionary.ContainsKey(id))
			{
				dictionary.Add(id, 0u);
			}
			dictionary[id]++;
		}
		// Only an idle (negative) timer is restarted, so later records join the current batch
		// without delaying it. For example, records at t=0 and t=3 are both sent at t=5.
		if (this.sendTimer < 0f)
		{
			this.sendTimer = 5f;
		}
	}

	public void Tick(float deltaTime)
	{
		if (this.sendTimer >= 0f)
		{
			this.sendTimer -= deltaTime;
			// The timer is not reset here. If it ends below zero, Tick stops counting until the
			// next record restarts it at 5.
			if (this.sendTimer <= 0f)
			{
				this.SendPendingBonus();
			}
		}
	}

	private IEnumerator SendDelayed()
	{
		return new HealCubesBonusRequester.SendDelayState
		{
			owner = this
		};
	}

	private void SendPendingBonus()
	{
		if (this.healedCubes.Count > 0)
		{
			this.NetworkSender.DispatchCommandOne(NetworkEvent.HealCubesBonusRequest, new DestroyCubesRequest(this.healedCubes));
			this.healedCubes.Clear();
		}
	}

	private WorldSwitchNotifier worldSwitches;

	private INetworkCommandDispatcher networkSender;

	private VoidEvent frameSignals;

	private Dictionary<int, Dictionary<uint, uint>> healedCubes;

	private float sendTimer;

	private sealed class SendDelayState : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal HealCubesBonusRequester owner;

		internal object current;

		internal bool completed;

		internal int state;

		public bool MoveNext()
		{
			// State 0 runs the flush once. Every later MoveNext sees -1, so the task finishes
			// after a single step.
			int previousState = this.state;
			this.state = -1;
			if (previousState == 0)
			{
				this.owner.SendPendingBonus();
			}
			return false;
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}

		public void Dispose()
		{
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}
}
