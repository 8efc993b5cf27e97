/*
 * Keeps wheel colliders on wheel objects, capped at twenty for ordinary wheels, while support
 * wheels are queued every time. AddWheels and RemoveWheels sort incoming data into the two lists.
 * On each physics tick, colliders queued on the previous tick are created first. Then, if the
 * rigidbody's mass has changed, ordinary wheels are re-sorted by priority, those past the cap lose
 * their collider, and the rest plus every support wheel are queued for creation on the next tick.
 */
using Simulation;
using Svelto.DataStructures;
using Svelto.Ticker.Legacy;
using UnityEngine;

sealed class WheelColliderManager: IPhysicallyTickable
{
	public WheelColliderManager(Rigidbody rigidbody)
	{
		_rigidbody = rigidbody;
	}

	public void PhysicsTick(float dt)
	{
		// Creation runs before the mass check, so colliders queued in one tick appear at the start
		// of the next tick.
		UpdateWheelCollidersPoolSharedPool();

		// Re-sorting happens only when the mass differs; since _wheelMass starts at 0, the first
		// tick with a non-zero mass always counts as a change.
		if (HasWheelMassChanged())
		{
			UpdateCollidersListsSortingFromDistanceToOrigin();
			RemoveOrCreateCollidersIfIndexChanged();
		}
	}

	public void AddWheels(WheelColliderData[] wheelColliderData)
	{
		for (var index = 0; index < wheelColliderData.Length; index++)
		{
			var data = wheelColliderData[index];

			if (data.support ==  false)
			{
				_collidersList.Add(data);
			}
			else
			{
				_fixedWheelColliders.Add(data);
			}
		}
	}

	/// <summary>
	/// Only drops entries from the lists; any collider already on those wheels is not destroyed
	/// here. Returns how many ordinary wheels remain.
	/// </summary>
	public int RemoveWheels(WheelColliderData[] wheelColliderData)
	{
		for (var index = 0; index < wheelColliderData.Length; index++)
		{
			var data = wheelColliderData[index];

			if (data.support == false)
			{
				_collidersList.Remove(data);
			}
			else
			{
				_fixedWheelColliders.Remove(data);
			}
		}

		return _collidersList.Count;
	}

	bool HasWheelMassChanged()
	{
		if (_rigidbody == null)
			return false;

		var changed = _wheelMass != _rigidbody.mass;

		if (changed)
			_wheelMass = _rigidbody.mass;

		return changed;
	}

	private bool UpdateCollidersListsSortingFromDistanceToOrigin()
	{
		int enabledCount = 0;
		var position = Vector3.zero;

		for (var index = 0; index < _collidersList.Count; index++)
		{
			var t = _collidersList[index].wheelTransform;

			if (t.gameObject.activeSelf)
			{
				position += t.localPosition;
				enabledCount++;
			}
		}

		// The centre is the average local position of the active ordinary wheels; with none active
		// it stays at the origin.
		if (enabledCount > 0)
		{
			position /= enabledCount;
		}

		var bubbleWasNeeded = BubbleSortByDistance(_collidersList, position);

		// The first call reports a re-sort even when the list was already in order.
		if (_firstUpdate == false)
		{
			bubbleWasNeeded = true;
			_firstUpdate = true;
		}

		return bubbleWasNeeded;
	}

	void RemoveOrCreateCollidersIfIndexChanged()
	{
		// For example, 25 ordinary wheels give minCount 20: indices 20 to 24 lose their colliders,
		// and indices 0 to 19 that lack one are queued.
		int minCount = Mathf.Min(_collidersList.Count, MAX_COLLIDERS);

		//remove the ones beyond the max collider allowed
		for (int i = minCount; i < _collidersList.Count; ++i)
		{
			var wheelData = _collidersList[i];

			if (wheelData.wheelCollider != null)
			{
				RemoveWheelJoint(wheelData);
			}
		}

		for (int i = 0; i < minCount; ++i)
		{
			var wheelData = _collidersList[i];

			if (wheelData.wheelCollider == null)
			{
				_wheelCollidersToBeCreated.Add(wheelData);
			}
		}

		// The creation pass skips any queued wheel that already has a collider, so repeats in the
		// queue are harmless.
		for (int i = 0; i < _fixedWheelColliders.Count; ++i)
		{
			_wheelCollidersToBeCreated.Add(_fixedWheelColliders[i]);
		}
	}

	void UpdateWheelCollidersPoolSharedPool()
	{
		for (var i = 0; i < _wheelCollidersToBeCreated.Count; i++)
		{
			var colliderData = _wheelCollidersToBeCreated[i];
			if (colliderData.wheelCollider == null)
			{
				CreateWheelJoint(colliderData);
			}
		}

		_wheelCollidersToBeCreated.FastClear();
	}

	/// <summary>
	/// Moves each element left while its neighbour compares greater, which is an insertion sort, so
	/// equal elements keep their order. Returns true if any swap happened.
	/// </summary>
	bool BubbleSortByDistance(FasterList<WheelColliderData> data, Vector3 pos)
	{
		var resorted = false;
		var count = data.Count;
		for (var i = 1; i < count; i++)
		{
			int j = i;

			while (j > 0)
			{
				if (CompareWheelColliderDatas(data[j - 1], data[j], pos) > 0)
				{
					var tmp = data[j - 1];
					data[j - 1] = data[j];
					data[j] = tmp;

					j--;

					resorted = true;
				}
				else
					break;
			}
		}

		return resorted;
	}

	void CreateWheelJoint(WheelColliderData wheelColliderData)
	{
		// Adds the collider to the wheel object and copies all settings from the data, with the
		// force application point distance set to the radius.
		var wheelCollider = wheelColliderData.wheelObj.gameObject.AddComponent<WheelCollider>();
		wheelCollider.mass = wheelColliderData.mass;
		wheelCollider.radius = wheelColliderData.radius;
		wheelCollider.forceAppPointDistance = wheelColliderData.radius;
		wheelCollider.wheelDampingRate = wheelColliderData.wheelDampingRate;
		wheelCollider.suspensionDistance = wheelColliderData.suspensionDistance;
		wheelCollider.center = wheelColliderData.centerOffset;
		var springData = new JointSpring()
		{
			spring = wheelColliderData.spring,
			damper = wheelColliderData.damper,
			targetPosition = wheelColliderData.targetPosition,
		};
		wheelCollider.suspensionSpring = springData;
		// Stored back on the data so later null checks treat this wheel as having a collider.
		wheelColliderData.wheelCollider = wheelCollider;

		for (var i = 0; i < wheelColliderData.wheelColliderListener.Count; i++)
			wheelColliderData.wheelColliderListener[i].WheelColliderActivated();
	}

	/// <summary>
	/// Orders wheels for the cap: active before inactive, then lower wheelSortIndex, then lower by
	/// more than 0.3 in local y, then farther from v1 by more than 0.05 in squared distance;
	/// otherwise the two are equal. For example, with equal indexes and y values of 0 and 0.5, the
	/// first wheel comes first because 0 &lt; 0.5 - 0.3.
	/// </summary>
	int CompareWheelColliderDatas(WheelColliderData a, WheelColliderData b, Vector3 v1)
	{
		bool gameObjectActiveA = a.wheelTransform.gameObject.activeSelf;
		bool gameObjectActiveB = b.wheelTransform.gameObject.activeSelf;

		if (gameObjectActiveA && !gameObjectActiveB)
			return -1;

		if (gameObjectActiveB && !gameObjectActiveA)
			return 1;

		var numA = a.wheelSortIndex;
		var numB = b.wheelSortIndex;

		if (numA < numB)
			return -1;

		if (numB < numA)
			return 1;

		//if index equal
		const float epsilon = 0.05f;

		var localPosA = a.wheelTransform.localPosition;
		var localPosB = b.wheelTransform.localPosition;

		if (localPosA.y < localPosB.y - 0.3f)
		{
			return -1;
		}

		if (localPosB.y < localPosA.y - 0.3f)
		{
			return 1;
		}

		var distA = (localPosA - v1).sqrMagnitude;
		var distB = (localPosB - v1).sqrMagnitude;

		if (distA > distB + epsilon)
		{
			return -1;
		}

		if (distB > distA + epsilon)
		{
			return 1;
		}

		return 0;
	}

	void RemoveWheelJoint(WheelColliderData wheelColliderData)
	{
		var wheel = wheelColliderData.wheelCollider.gameObject;

		// A collider on an inactive object is left in place and wheelCollider stays set, so it is
		// not queued for creation again.
		if (wheel.activeInHierarchy)
		{
			// Destroy takes effect at the end of the frame, but the field is cleared now so a
			// later re-sort can queue this wheel again.
			UnityEngine.Object.Destroy(wheelColliderData.wheelCollider);
			wheelColliderData.wheelCollider = null;
		}
	}

	const int MAX_COLLIDERS = 20;

	float _wheelMass;
	Rigidbody _rigidbody;
	bool _firstUpdate;

	readonly FasterList<WheelColliderData> _collidersList = new FasterList<WheelColliderData>();
	readonly FasterList<WheelColliderData> _fixedWheelColliders = new FasterList<WheelColliderData>();
	readonly FasterList<WheelColliderData> _wheelCollidersToBeCreated = new FasterList<WheelColliderData>();
}
