/*
 * Decides whether each weapon item may fire when its shot becomes ready. Add subscribes the
 * handler to each ItemNode21's ready event. The handler fetches the node from the node DB and runs
 * CanFire, which stores the shot direction and rejects the shot if the aim is visible, if a locked
 * aim lies outside the auto-aim cone, or if a cover raycast within 100 units hits. A rejected shot
 * advances the node's transform index and dispatches a blocked event. The first blocked node is
 * remembered and let through on its next ready event. Tick clears justFired on every VehicleNode3.
 */
using System;
using System.Diagnostics;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ShotFiringEngine2 : SingleNodeEngine<ItemNode21>, IInitialize, IQueryableNodeEngine, ITickable, IEngine, ITickableBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory serviceRequestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB engineNodesDB;

	private ItemNode21 blockedNode;

	private SpeedTierObservable shotStatsObservable;

	/// <summary>
	/// Set from the balance answer and 0 until that answer arrives. With 0, a locked aim passes
	/// only when both angle differences are exactly 0.
	/// </summary>
	private float autoAimCone;

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return serviceRequestFactory;
		}
		set
		{
			serviceRequestFactory = value;
		}
	}

	public ShotFiringEngine2(SpeedTierObservable shootCommand)
	{
		shotStatsObservable = shootCommand;
	}

	void IInitialize.OnDependenciesInjected()
	{
		RequestBalance();
	}

	private void RequestBalance()
	{
		BalanceRequest balanceRequest = ServiceRequestFactory.Create<BalanceRequest>();
		balanceRequest.SetAnswer(new ServiceAnswer<TimingData>(OnBalanceReceived));
		balanceRequest.Execute();
	}

	private static bool CanFire(ItemNode21 currentNode, float autoAimCone)
	{
		Vector3 shootOrigin = WeaponAimUtility.GetTransformPosition(currentNode.transformComponent);
		Vector3 shootDirection = WeaponAimUtility.ComputeShotDirection(currentNode.weaponConfig, currentNode.aimController, currentNode.motionComponent, currentNode.projectileComponent);
		// The direction is stored before any check, so it is updated even when the shot is
		// rejected.
		currentNode.shotDirectionComponent.SetShotDirection(shootDirection);
		IAimController aimController = currentNode.aimController;
		if (aimController.IsAimVisible())
		{
			return false;
		}
		if (currentNode.aimController.IsAimLocked())
		{
			// 57.29578 is 180/π, converting radians to degrees. DeltaAngle gives the shortest
			// signed difference, so 10° against 370° counts as 0.
			float num = currentNode.aimController.GetAimSpread() * 57.29578f;
			float num2 = currentNode.aimController.GetAimRecoil() * 57.29578f;
			float num3 = currentNode.aimController.GetAimSmoothing() * 57.29578f;
			float num4 = currentNode.aimController.GetAimRange() * 57.29578f;
			float num5 = Mathf.DeltaAngle(num, num3);
			float num6 = Mathf.DeltaAngle(num2, num4);
			// Compares squared values, which avoids a square root. Differences of 3 and 4 give 25,
			// which passes a cone of 5 because 25 is not greater than 25.
			float num7 = num5 * num5 + num6 * num6;
			if (num7 > autoAimCone * autoAimCone)
			{
				return false;
			}
		}
		if (Physics.Raycast(shootOrigin, shootDirection, 100f, PhysicsLayers.CoverMask))
		{
			return false;
		}
		return true;
	}

	private void OnShotReadyToFire(Emitter emitter, int index)
	{
		ItemNode21 node2;
		if (GetNodesDB().TryQueryNode(index, out node2))
		{
			int iD = node2.ID;
			// A node that was blocked earlier fires without being checked again.
			if (CanFire(node2, autoAimCone) || node2 == blockedNode)
			{
				if (node2 == blockedNode)
				{
					// The shot stat is dispatched only when a previously blocked shot is let
					// through.
					int shotStatsId = node2.weaponConfig.GetMachineId();
					shotStatsObservable.Dispatch(ref shotStatsId);
				}
				node2.shootDataComponent.justFired = true;
				node2.shootDataComponent.lastFireTime = Time.timeSinceLevelLoad;
				node2.shootDataComponent.shotIsGoingToBeFired.Dispatch(ref iD);
				// Cleared whichever node fires, so any other node's blocked state is dropped as
				// well.
				blockedNode = null;
			}
			else
			{
				if (blockedNode == null)
				{
					blockedNode = node2;
				}
				// Steps to the next transform and wraps around: index 2 of 3 becomes 0. The node
				// needs at least one transform.
				node2.transformComponent.SetIndex((node2.transformComponent.GetIndex() + 1) % node2.transformComponent.GetTransforms().Count);
				node2.blockedShotComponent.GetShotBlockedDispatcher().Dispatch(ref iD);
			}
		}
	}

	public void Tick(float dt)
	{
		FasterListEnumeratorCast<VehicleNode3, INode> enumerator = GetNodesDB().QueryNodes<VehicleNode3>().GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Audio.justFired = false;
		}
	}

	protected override void Add(ItemNode21 node)
	{
		// The -= in Remove matches this delegate by method and target, so the same engine instance
		// unsubscribes cleanly.
		node.shootDataComponent.shotIsReadyToFire.subscribers += new Action<Emitter, int>(OnShotReadyToFire);
	}

	protected override void Remove(ItemNode21 node)
	{
		node.shootDataComponent.shotIsReadyToFire.subscribers -= new Action<Emitter, int>(OnShotReadyToFire);
	}

	/// <summary>
	/// Set-only; GetNodesDB returns null until the framework assigns it.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			engineNodesDB = value;
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return engineNodesDB;
	}

	private void OnBalanceReceived(TimingData response)
	{
		autoAimCone = response.maxValue;
	}
}
