/*
 * Relays each entity emitter's shot-ready signal to its shot-going-to-be-fired signal. Add
 * subscribes OnShotReadyToFire and Remove unsubscribes it. The handler dispatches the node id
 * onward only while the nodes database still holds that node.
 */
using System;
using Svelto.ECS;

internal sealed class ShotFiringEngine : SingleNodeEngine<ClientEntityNode>, IQueryableNodeEngine, IEngine
{
	public IEngineNodeDB nodesDB
	{
		set
		{
			this.nodesDatabase = value;
		}
	}


	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDatabase;
	}


	private void OnShotReadyToFire(Emitter emitter, int nodeId)
	{
		ClientEntityNode node;
		if (this.GetNodesDB().TryQueryNode<ClientEntityNode>(nodeId, out node))
		{
			node.Emitter.shotIsGoingToBeFired.Dispatch(ref nodeId);
		}
	}


	protected override void Add(ClientEntityNode node)
	{
		Action<Emitter, int> action = new Action<Emitter, int>(this.OnShotReadyToFire);
		node.Emitter.shotIsReadyToFire.subscribers += action;
	}


	protected override void Remove(ClientEntityNode node)
	{
		// A new delegate over the same method and instance compares equal, so this removes the one
		// added in Add.
		Action<Emitter, int> action = new Action<Emitter, int>(this.OnShotReadyToFire);
		node.Emitter.shotIsReadyToFire.subscribers -= action;
	}


	public ShotFiringEngine()
	{
	}


	private IEngineNodeDB nodesDatabase;
}
