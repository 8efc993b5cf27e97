using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A shield that a machine puts up: whose it is, whether it has only just been spawned, and how
	/// high a disc shield stands off the ground.
	/// </summary>
	internal sealed class ShieldEntity : MonoBehaviour
	{
		public float discShieldGroundOffset;

		private int ownerId;
		private bool ownerActive;
		private bool ownerGrounded;
		private bool justSpawned;

		public void SetOwnership(int ownerId, bool ownerActive, bool ownerGrounded)
		{
			this.ownerId = ownerId;
			this.ownerActive = ownerActive;
			this.ownerGrounded = ownerGrounded;
		}

		public void SetJustSpawned(bool justSpawned)
		{
			this.justSpawned = justSpawned;
		}

		public float GetDiscShieldGroundOffset()
		{
			return discShieldGroundOffset;
		}
	}
}
