/*
 * Runs each shield's lifetime on every tick. Newly spawned session nodes get a start time, join
 * the active list and send a fade-in request. Active nodes that reach the warning time send one
 * warning request, and those that reach their lifetime send a fade-out request and move to the
 * closing list. A closing node adds frame time until the fade-out time has passed, then its shield
 * is recycled to the pool under a pickup or a regular key and it is marked inactive. All removals
 * are deferred through the expired and finished lists until after each loop.
 */
using System;
using System.Collections.Generic;
using Robocraft.Networking;
using Simulation;
using Svelto.DataStructures;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ShieldEngine2 : Svelto.ECS.IQueryableNodeEngine, ITickable
{
	private Svelto.ECS.IEngineNodeDB nodesDb;

	private FasterList<SessionNode2> activeNodes = new FasterList<SessionNode2>();

	private FasterList<SessionNode2> expiredNodes = new FasterList<SessionNode2>();

	private FasterList<SessionNode2> closingNodes = new FasterList<SessionNode2>();

	private FasterList<SessionNode2> finishedNodes = new FasterList<SessionNode2>();

	/// <summary>
	/// Nodes that have already sent their warning, which limits the warning to one per activation.
	/// </summary>
	private HashSet<SessionNode2> warnedNodes = new HashSet<SessionNode2>();

	[Svelto.IoC.Inject]
	internal ShieldPool Pool
	{
		private get;
		set;
	}

	Svelto.ECS.IEngineNodeDB Svelto.ECS.IQueryableNodeEngine.nodesDB
	{
		set
		{
			this.nodesDb = value;
		}
	}

	public ShieldEngine2()
	{
	}

	public void Tick(float deltaSec)
	{
		this.StartActivatedShields();
		this.CheckShieldTimers();
		this.RemoveExpiredNodes();
		this.UpdateClosingShields();
	}

	private void StartActivatedShields()
	{
		Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, SessionNode2> fasterReadOnlyListCast = this.nodesDb.QueryNodes<SessionNode2>();
		Svelto.DataStructures.FasterListEnumeratorCast<SessionNode2, Svelto.ECS.INode> enumerator = fasterReadOnlyListCast.GetEnumerator();
		while (enumerator.MoveNext())
		{
			SessionNode2 current = enumerator.Current;
			// The flag is cleared at once, so each spawn starts the node on one tick only.
			if (current.sessionState.IsJustSpawned())
			{
				current.sessionState.SetJustSpawned(false);
				current.input.SetValue(Time.time);
				this.activeNodes.Add(current);
				int iD = current.ID;
				current.fadeableView.GetFadeInRequest().Dispatch(ref iD);
			}
		}
	}

	private void CheckShieldTimers()
	{
		for (int i = 0; i < this.activeNodes.Count; i++)
		{
			SessionNode2 node = this.activeNodes[i];
			float startTime = node.input.GetValue();
			float elapsed = Time.time - startTime;
			// Warning and expiry are exclusive on a tick, so a node that passes both thresholds at
			// once warns first and fades out on the next tick. Example: warning time 7 s and
			// lifetime 10 s give a warning at 7 s and a fade-out at 10 s.
			if (elapsed >= node.fadeableView.GetWarningTime() && !this.warnedNodes.Contains(node))
			{
				this.warnedNodes.Add(node);
				int iD = node.ID;
				node.fadeableView.GetWarningRequest().Dispatch(ref iD);
			}
			else if (elapsed >= node.transform.GetFloat())
			{
				this.expiredNodes.Add(node);
				int iD2 = node.ID;
				node.fadeableView.GetFadeOutRequest().Dispatch(ref iD2);
				this.closingNodes.Add(node);
			}
		}
	}

	private void RemoveExpiredNodes()
	{
		for (int i = 0; i < this.expiredNodes.Count; i++)
		{
			SessionNode2 item = this.expiredNodes[i];
			// Dropping the node from warnedNodes lets a later activation warn again.
			this.activeNodes.Remove(item);
			this.warnedNodes.Remove(item);
		}
		this.expiredNodes.FastClear();
	}

	private void UpdateClosingShields()
	{
		for (int i = 0; i < this.closingNodes.Count; i++)
		{
			SessionNode2 node = this.closingNodes[i];
			IFloatControl floatControl = node.physics;
			// node.physics counts seconds spent closing; it is reset to 0 on recycle so a reused
			// node starts from 0.
			if (floatControl.GetControlValue() < node.fadeableView.GetFadeOutTime())
			{
				floatControl.SetControlValue(floatControl.GetControlValue() + Time.deltaTime);
			}
			else
			{
				ShieldEntity shieldEntity = node.robotDetails.GetShield();
				if (node.sessionData.IsPickup())
				{
					this.Pool.Recycle(shieldEntity, "shieldPickupDetail");
				}
				else
				{
					this.Pool.Recycle(shieldEntity, "shieldDetail");
				}
				floatControl.SetControlValue(0f);
				node.robotDetails.SetIsActive(false);
				this.finishedNodes.Add(node);
			}
		}
		this.RemoveFinishedNodes();
	}

	private void RemoveFinishedNodes()
	{
		for (int i = 0; i < this.finishedNodes.Count; i++)
		{
			this.closingNodes.Remove(this.finishedNodes[i]);
		}
		this.finishedNodes.FastClear();
	}
}
