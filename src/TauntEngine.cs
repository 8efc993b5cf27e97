using System.Collections.Generic;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The taunt: a press of its key (the input hub's watcher) sends the taunt once with the local
/// machine's transform, and a taunt heard from another player (the transform snapshots) stands at
/// its position and rotation. The taunt's art isn't here, so it stands as a blank object, one a
/// player that moves to each of its taunts.
/// </summary>
internal sealed class TauntEngine : Svelto.ECS.IEngine, Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction
{
	private readonly ObservableWatcher watcher;
	private readonly TransformSnapshotObserver snapshotObserver;
	private readonly TransformSnapshot snapshot = new TransformSnapshot();
	private readonly Dictionary<int, GameObject> taunts = new Dictionary<int, GameObject>();

	public TauntEngine(ObservableWatcher watcher, TransformSnapshotObserver snapshotObserver)
	{
		this.watcher = watcher;
		this.snapshotObserver = snapshotObserver;
	}

	[Inject]
	internal INetworkCommandDispatcher NetworkSender { private get; set; }

	[Inject]
	internal TargetLockTracker PlayerTargets { private get; set; }

	[Inject]
	internal TargetRegistryService TargetResolver { private get; set; }

	[Inject]
	internal RigidbodyRegistry Rigidbodies { private get; set; }

	public void OnFrameworkInitialized()
	{
		this.watcher.AddAction(this.OnTauntPressed);
		this.snapshotObserver.AddAction(this.OnTauntHeard);
	}

	public void OnFrameworkDestroyed()
	{
		this.watcher.RemoveAction(this.OnTauntPressed);
		this.snapshotObserver.RemoveAction(this.OnTauntHeard);
	}

	private void OnTauntPressed()
	{
		int playerId = this.PlayerTargets.GetLocalTargetId();
		Transform machine = this.Rigidbodies.Get(TargetType.Player, this.TargetResolver.GetTargetId(TargetType.Player, playerId)).transform;
		this.snapshot.id = playerId;
		this.snapshot.name = machine.name;
		this.snapshot.position = machine.position;
		this.snapshot.rotation = machine.rotation;
		this.NetworkSender.DispatchCommandOne(NetworkEvent.Taunt, this.snapshot);
	}

	private void OnTauntHeard(ref TransformSnapshot heard)
	{
		GameObject taunt;
		if (!this.taunts.TryGetValue(heard.id, out taunt) || taunt == null)
			this.taunts[heard.id] = taunt = new GameObject(NetworkEvent.Taunt.ToString());
		taunt.transform.position = heard.position;
		taunt.transform.rotation = heard.rotation;
	}
}
