using System;

namespace Simulation
{
	/// <summary>
	/// How a leg moves its machine, set on the leg's prefab: the heights it keeps standing and
	/// crouching, how high and how far it jumps, and the forces it lifts, damps, turns and stops
	/// with. A leg has one set for a light machine and one for a heavy one, blended by mass.
	/// </summary>
	[Serializable]
	public class LegMovementData
	{
		public float idealHeight;
		public float idealCrouchingHeight;
		public float idealHeightRange;
		public float jumpHeight;
		public float longJumpForce;
		public float maxUpwardsForce;
		public float upwardsDampingForce;
		public float maxDampingForce;
		public float maxLateralForce;
		public float lateralDampForce;
		public float maxTurningForce;
		public float maxStoppedForce;
		public float maxNewStoppedForce;
		public float swaggerForce;

		/// <summary>
		/// A leg that has no jump height gives 0, which stops the machine's long jump.
		/// </summary>
		public float GetJumpFactor()
		{
			return jumpHeight > 0f ? 1f : 0f;
		}
	}
}
