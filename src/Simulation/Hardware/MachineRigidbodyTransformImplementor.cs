/*
 * Every component view it implements shares one cached Rigidbody. rb searches this object and its
 * children on first use and keeps the result, and Transform is that body's transform, not this
 * object's own. The aerofoil totals are plain settable properties that start at zero, with
 * aDragParams at null, until something writes them.
 */
using UnityEngine;

namespace Simulation.Hardware
{
	/// <summary>
	/// The rigid body of a machine, found under the machine's root, and its transform, with the
	/// totals of the machine's aerofoils that move it.
	/// </summary>
	internal sealed class MachineRigidbodyTransformImplementor : MonoBehaviour, MovementData2, PositionComponent, Movement.Aerofoil.IMachineAerofoilComponent
	{
		private Rigidbody body;

		public Rigidbody rb
		{
			get
			{
				// Unity's null check also treats a destroyed body as missing, so the search runs
				// again; if no body exists, every access searches anew and returns null.
				if (body == null)
				{
					body = GetComponentInChildren<Rigidbody>();
				}
				return body;
			}
		}

		public Transform Transform
		{
			get { return rb.transform; }
		}

		public bool updateRequired { get; set; }
		public int numAerofoils { get; set; }
		public Vector4 aerofoilInput { get; set; }
		public float liftCapacityRatio { get; set; }
		public float lateralCapacityRatio { get; set; }
		public float barrelCapacityRatio { get; set; }
		public float stopperCapacityRatio { get; set; }
		public float bankCapacityRatio { get; set; }
		public float rudderCapacityRatio { get; set; }
		public float barrelSpeed { get; set; }
		public float barrelOffset { get; set; }
		public float bankSpeed { get; set; }
		public float thrust { get; set; }
		public float rudderSpeed { get; set; }
		public float vtolVelocity { get; set; }
		public float elevationSpeed { get; set; }
		public float elevationOffset { get; set; }
		public Vector3 lateralForceOffset { get; set; }
		public float speedRatio { get; set; }
		public float[] aDragParams { get; set; }
	}
}
