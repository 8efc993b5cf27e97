/*
 * Tracks which GameObjects touch each other and checks queued objects one at a time on physics
 * ticks. SetContact keeps a symmetric map from instance ID to the set of IDs in contact, and a
 * voxel-removed listener registered after injection drops removed objects from it. PhysicsTick
 * dequeues one object, lets a tick pass, then calls TryVerifyCollision. An object with contacts is
 * marked invalid, reported, and its matching selected cube is removed. An object without contacts
 * is moved to the verified collision layer and forgotten.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Simulation;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class PhysicsCollisionTicker : IPhysicallyTickable, IInitialize, ITickableBase
{
	[Inject]
	internal CubeEventsSource CollisionRegistry
	{
		private get
		{
			return this.collisionRegistry;
		}
		set
		{
			this.collisionRegistry = value;
		}
	}

	[Inject]
	internal IVoxelGrid CubeEvents
	{
		private get
		{
			return this.cubeEvents;
		}
		set
		{
			this.cubeEvents = value;
		}
	}

	[Inject]
	internal CubeColorManager InteractionTable
	{
		private get
		{
			return this.interactionTable;
		}
		set
		{
			this.interactionTable = value;
		}
	}

	[Inject]
	internal CubeRotationService GameObjectRegistry
	{
		private get
		{
			return this.gameObjectRegistry;
		}
		set
		{
			this.gameObjectRegistry = value;
		}
	}

	internal bool TryVerifyCollision(GameObject g)
	{
		int instanceID = g.GetInstanceID();
		// Only a non-empty contact set counts as a collision; an absent key or empty set falls
		// through to the verified path.
		if (this.contacts.ContainsKey(instanceID))
		{
			int count = this.contacts[instanceID].Count;
			if (count > 0)
			{
				this.InteractionTable.SetCubeValidity(g, false);
				return true;
			}
		}
		CubeCollisionCheckerComponent component = g.GetComponent<CubeCollisionCheckerComponent>();
		// Unity's bool conversion makes this false for a missing component, in which case the
		// object keeps its contact entries.
		if (component)
		{
			component.MoveToVerifiedCollisionLayer();
			this.RemoveObject(g);
		}
		return false;
	}

	void IInitialize.OnDependenciesInjected()
	{
		// Registered here because CubeEvents is only set once dependencies are injected.
		this.CubeEvents.AddVoxelRemovedListener(delegate (Byte3 key, GridCellView data)
		{
			this.RemoveObject(data.GetGameObject());
		});
	}

	private void AddContact(GameObject a, GameObject b)
	{
		int instanceID = a.GetInstanceID();
		int instanceID2 = b.GetInstanceID();
		if (this.contacts.ContainsKey(instanceID))
		{
			this.contacts[instanceID].Add(instanceID2);
			return;
		}
		HashSet<int> hashSet = new HashSet<int>();
		hashSet.Add(instanceID2);
		this.contacts[instanceID] = hashSet;
	}

	private void RemoveObject(GameObject g)
	{
		int instanceID = g.GetInstanceID();
		if (this.contacts.ContainsKey(instanceID))
		{
			this.contacts.Remove(instanceID);
		}
		// Besides the object's own entry, every other set is scanned so no contact set still holds
		// the removed ID.
		foreach (KeyValuePair<int, HashSet<int>> keyValuePair in this.contacts)
		{
			if (keyValuePair.Value != null && keyValuePair.Value.Contains(instanceID))
			{
				keyValuePair.Value.Remove(instanceID);
			}
		}
	}

	private void RemoveContact(GameObject a, GameObject b)
	{
		int instanceID = a.GetInstanceID();
		int instanceID2 = b.GetInstanceID();
		if (this.contacts.ContainsKey(instanceID))
		{
			HashSet<int> hashSet = this.contacts[instanceID];
			hashSet.Remove(instanceID2);
			// Empty sets are dropped so the key disappears once the last contact ends, which keeps
			// ContainsKey meaning at least one contact.
			if (hashSet.Count == 0)
			{
				this.contacts.Remove(a.GetInstanceID());
			}
			else
			{
				this.contacts[instanceID] = hashSet;
			}
		}
	}

	public void SetContact(GameObject a, GameObject b, bool collisionStarted)
	{
		if (collisionStarted)
		{
			// Both directions are recorded, so a contact is visible from either object's ID.
			this.AddContact(a, b);
			this.AddContact(b, a);
		}
		else
		{
			this.RemoveContact(a, b);
			this.RemoveContact(b, a);
		}
	}

	public void QueueObject(GameObject a)
	{
		this.pendingObjects.Enqueue(a);
	}

	public void PhysicsTick(float dt)
	{
		// Trace: tick 1 dequeues and sets pendingTicks to 2; tick 2 only clears pendingTicks to 0;
		// tick 3 verifies and clears currentObject. Each object is therefore checked two ticks
		// after dequeue, and the next object waits until then.
		if (this.pendingObjects.Count > 0 && this.currentObject == null && this.pendingTicks == 0)
		{
			this.currentObject = this.pendingObjects.Dequeue();
			// A queued null leaves currentObject null, so the next tick simply takes the following
			// entry.
			if (this.currentObject != null)
			{
				this.pendingTicks = 2;
				return;
			}
		}
		else
		{
			if (this.pendingTicks == 0 && this.currentObject != null)
			{
				if (this.TryVerifyCollision(this.currentObject))
				{
					Logger.srx(StringLookup.Lookup(1458720110), StringLookup.Lookup(1458720070) + this.currentObject.GetType().ToString(), null, null);
					Debug.Log(StringLookup.Lookup(1458719887) + this.currentObject.GetType().ToString());
					ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458719980)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458719939))), null, true);
					HashSet<CubeEntity> hashSet = this.CubeEvents.GetSelectedObjects();
					// Only the first selected cube whose voxel object is the current object is
					// removed from the registry.
					foreach (CubeEntity cube in hashSet)
					{
						GameObject gameObject = this.CubeEvents.GetVoxelObject(cube.gridPosition);
						if (gameObject == this.currentObject)
						{
							this.CollisionRegistry.RemoveCube(cube);
							break;
						}
					}
				}
				this.currentObject = null;
			}
			if (this.pendingTicks > 0)
			{
				this.pendingTicks = 0;
			}
			return;
		}
	}

	private CubeEventsSource collisionRegistry;

	private IVoxelGrid cubeEvents;

	private CubeColorManager interactionTable;

	private CubeRotationService gameObjectRegistry;

	private Queue<GameObject> pendingObjects = new Queue<GameObject>();

	private GameObject currentObject;

	private int pendingTicks;

	private Dictionary<int, HashSet<int>> contacts = new Dictionary<int, HashSet<int>>();
}
