using System;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The set-up of one wheel's collider: where the wheel is, its suspension and its mass, and the
	/// collider that the wheel collider manager adds to it while the wheel is near the ground. The
	/// listeners hear when that collider is added.
	/// </summary>
	[Serializable]
	internal sealed class WheelColliderData
	{
		public Transform wheelObj;
		public Transform wheelTransform;
		public int wheelSortIndex;
		/// <summary>
		/// A support wheel always keeps its collider.
		/// </summary>
		public bool support;
		public Vector3 centerOffset;
		public float radius;
		public float mass;
		public float suspensionDistance;
		public float spring;
		public float damper;
		public float targetPosition;
		public float wheelDampingRate;
		public WheelCollider wheelCollider;
		public readonly List<IWheelColliderTarget> wheelColliderListener = new List<IWheelColliderTarget>();
	}
}
