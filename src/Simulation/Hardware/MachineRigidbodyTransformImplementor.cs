using UnityEngine;

namespace Simulation.Hardware
{
	/// <summary>
	/// The rigid body of a machine, found under the machine's root, and its transform.
	/// </summary>
	internal sealed class MachineRigidbodyTransformImplementor : MonoBehaviour, MovementData2, PositionComponent
	{
		private Rigidbody body;

		public Rigidbody rb
		{
			get
			{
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
	}
}
