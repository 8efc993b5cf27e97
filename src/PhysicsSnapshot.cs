/*
 * Captures rigid body states for a group of bodies plus one anchor state. It holds either a given
 * count of default entries to fill later, or copies of each listed body's current values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PhysicsSnapshot : DefaultValueHolder
{
	public PhysicsSnapshot()
	{
	}

	public PhysicsSnapshot(int count, global::RigidbodyState anchorState)
	{
		// A count of zero or less leaves parts null rather than empty.
		if (count > 0)
		{
			this.parts = new List<PhysicsSnapshot.RigidbodyState>(count);
			for (int i = 0; i < count; i++)
			{
				this.parts.Add(new PhysicsSnapshot.RigidbodyState());
			}
		}
		this.anchor = anchorState;
	}

	public PhysicsSnapshot(List<RigidbodyStripper> bodies, global::RigidbodyState anchorState)
	{
		this.parts = new List<PhysicsSnapshot.RigidbodyState>(bodies.Count);
		for (int i = 0; i < bodies.Count; i++)
		{
			// Entries are added in list order, so parts[i] corresponds to bodies[i].
			this.parts.Add(new PhysicsSnapshot.RigidbodyState(bodies[i].cachedBody));
		}
		this.anchor = anchorState;
	}

	public List<PhysicsSnapshot.RigidbodyState> parts;

	public global::RigidbodyState anchor;

	internal sealed class RigidbodyState
	{
		public RigidbodyState()
		{
		}

		/// <summary>
		/// Vector3 and Quaternion are structs, so these copies do not follow later motion of the
		/// body.
		/// </summary>
		public RigidbodyState(Rigidbody rigidbody)
		{
			this.position = rigidbody.position;
			this.rotation = rigidbody.rotation;
			this.centerOfMass = rigidbody.centerOfMass;
			this.worldCenterOfMass = rigidbody.worldCenterOfMass;
			this.angularVelocity = rigidbody.angularVelocity;
		}

		public Vector3 position;

		public Vector3 worldCenterOfMass;

		public Quaternion rotation;

		public Vector3 centerOfMass;

		public Vector3 angularVelocity;
	}
}
