using Simulation;
using Svelto.DataStructures;

/// <summary>
/// The wheel colliders of a machine's part, whose friction and torque WheelPhysicsEngine sets.
/// </summary>
internal interface BuffsComponent
{
	FasterList<WheelColliderData> wheelColliders { get; }
}
