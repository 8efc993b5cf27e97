using System;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
	/// <summary>
	/// A rotor's look, set on its prefab: spin rates, tilt, and the dust effects cast towards the
	/// ground; RotorEngine keeps the current tilt and whether the dust is hidden in it too.
	/// </summary>
	[Serializable]
	internal sealed class RotorGraphics
	{
		public float rotateRatePerFrame;
		public float rotateRateFastPerFrame;
		public float spinDirection = 1f;
		public float tiltAmount;
		public float tiltRate;
		public Quaternion forwardTiltRotation = Quaternion.identity;
		public Transform particleSystemRayTransform;
		public float effectDistance;
		public Vector3 effectRotation;
		public ParticleSystem[] particleSystemDustEffects = new ParticleSystem[0];
		public bool particleSystemDisabled;
	}
}
