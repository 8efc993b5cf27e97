using Simulation.Hardware.Weapons;
using UnityEngine;

/// <summary>
/// The ground test of the aeroflak's hits, in a file of its own since it takes the machine loader.
/// </summary>
internal static partial class TransformUtility
{
	/// <summary>
	/// Whether the ground lies within the clearance below the body's centre, as an aeroflak's ground
	/// clearance asks; no body is taken as clear of the ground. The target's type and the registries
	/// are not needed for the test.
	/// </summary>
	public static bool IsWithinGroundClearance(Rigidbody body, TargetType type, float groundClearance, AiTeamService targets, MachineLoader machines)
	{
		return body != null && Physics.Raycast(body.worldCenterOfMass, Vector3.down, groundClearance, PhysicsLayers.GroundMask);
	}
}
