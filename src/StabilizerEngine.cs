/*
 * Damps the local car's spin about its up axis while the camera controls it and the car has
 * working gunner parts. Add keeps the first local item node's rigidbody and owner ID, and tracks
 * the local gunner parts: those thrusting left or right, or all of them when no GameNodeComponents
 * exists. The disabled flag of each tracked part drops it from the set or adds it back.
 * PhysicsTick picks a negative strength from the gunner seat's swivel angle or from pitch, and
 * applies an opposing angular velocity change when the heading is not above its threshold.
 */
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

sealed class StabilizerEngine : SingleNodeEngine<ItemNode2>, IPhysicallyTickable, IQueryableNodeEngine
{
	[Inject]
	internal CameraAlignmentTracker StabilityRules { private get; set; }

	IEngineNodeDB _nodesDB;
	private Rigidbody carRigidbody;
	private int localCarEntityId;
	/// <summary>
	/// Local gunner parts that are currently enabled; PhysicsTick acts only while this set is
	/// non-empty.
	/// </summary>
	Dictionary<int, ItemNode2> _gunnerEntities = new Dictionary<int, ItemNode2>();

	IEngineNodeDB GetNodesDB()
	{
		return _nodesDB;
	}

	public IEngineNodeDB nodesDB
	{
		set { _nodesDB = value; }
	}

	protected override void Add(ItemNode2 node)
	{
		if (node.weaponConfig.IsLocalPlayer())
		{
			// Only the first local node sets the car; later nodes keep the stored rigidbody and
			// owner ID.
			if (carRigidbody == null)
			{
				carRigidbody = node.movementData.rb;
				localCarEntityId = node.weaponConfig.GetOwnerId();
			}

			GameNodeComponents nodeComponents;
			if (GetNodesDB().TryQueryNode<GameNodeComponents>(node.ID, out nodeComponents))
			{
				CubeFace face = nodeComponents.Transform.GetThrustFace();

				if (face == CubeFace.Left || face == CubeFace.Right)
				{
					// Dictionary.Add throws if the same node ID is added twice without a Remove in
					// between.
					_gunnerEntities.Add(node.ID, node);
					// Parts are dropped and re-added as their disabled flag changes.
					node.ammoData.isPartDisabled.NotifyOnValueSet(OnIsGunnerPartDisabledChanged);
				}
			}
			else
			{
				_gunnerEntities.Add(node.ID, node);
				node.ammoData.isPartDisabled.NotifyOnValueSet(OnIsGunnerPartDisabledChanged);
			}
		}
	}

	protected override void Remove(ItemNode2 node)
	{
		if (node.weaponConfig.IsLocalPlayer() && _gunnerEntities.ContainsKey(node.ID))
		{
			_gunnerEntities.Remove(node.ID);
			node.ammoData.isPartDisabled.StopNotify(OnIsGunnerPartDisabledChanged);
		}
	}

	void OnIsGunnerPartDisabledChanged(int nodeId, bool value)
	{
		if (value)
		{
			_gunnerEntities.Remove(nodeId);
		}
		else
		{
			ItemNode2 node;
			if (GetNodesDB().TryQueryNode<ItemNode2>(nodeId, out node))
			{
				// Re-enabling a part queries the node again and adds it back to the set.
				_gunnerEntities[nodeId] = node;
			}
		}
	}

	public void PhysicsTick(float dt)
	{
		if (carRigidbody == null || !StabilityRules.IsCameraControl())
			return;

		if (_gunnerEntities.Count > 0)
		{
			float gyroscopeStrength = 0.0f;

			SteeringNode node;
			if (GetNodesDB().TryQueryNode<SteeringNode>(localCarEntityId, out node))
			{
				// With an occupied gunner seat the swivel angle decides the strength; otherwise
				// the car's pitch does.
				if (node.gunnerSeat.IsUsed())
					gyroscopeStrength = GetGyroscopeStrength(node.gunnerSeat.GetSwivelAngle());
				else
					gyroscopeStrength = GetGyroscopeStrength();
			}
			else
			{
				gyroscopeStrength = GetGyroscopeStrength();
			}

			if (!StabilityRules.IsHeadingAboveThreshold())
			{
				// This is the spin rate about the car's up axis.
				float carAngularAltitude = Vector3.Dot(carRigidbody.angularVelocity, carRigidbody.transform.up);

				// The strength is negative, so the torque opposes the spin. For example, a spin of
				// 2 with strength -0.8 gives -1.6 along up, and strength 0 adds nothing.
				Vector3 torqueVector = carRigidbody.transform.up * carAngularAltitude * gyroscopeStrength;

				carRigidbody.AddTorque(torqueVector, ForceMode.VelocityChange);
			}
		}
	}

	float GetGyroscopeStrength()
	{
		float gyroscopeStrength = 0.0f;

		// At or below 1 the strength is -0.8, at or below 2 it is -0.5, and above 2 no damping is
		// applied.
		if (!StabilityRules.IsPitchAbove(1.0f))
		{
			gyroscopeStrength = -0.8f;
		}
		else if (!StabilityRules.IsPitchAbove(2.0f))
		{
			gyroscopeStrength = -0.5f;
		}

		return gyroscopeStrength;
	}

	float GetGyroscopeStrength(float value)
	{
		float gyroscopeStrength = 0.0f;

		// Uses the same 1 and 2 thresholds as the pitch version, applied to the given swivel
		// angle.
		if (!StabilityRules.IsAngleAbove(value, 1.0f))
		{
			gyroscopeStrength = -0.8f;
		}
		else if (!StabilityRules.IsAngleAbove(value, 2.0f))
		{
			gyroscopeStrength = -0.5f;
		}

		return gyroscopeStrength;
	}
}
