/*
 * ECS node that gathers fourteen vehicle component references, from body, drive and input state to
 * damage, camera, audio, rigid body and movement data.
 */
using Svelto.ECS;

internal sealed class NodeBundle : NodeWithID
{
	public BodyData Slot01;

	public AudioComponent3 Slot02;

	public DriveState Slot03;

	public IVehicleInput Slot04;

	public IBoolFlags Slot05;

	public IVehicleDamage Slot06;

	public IVehicleCamera Slot07;

	public ComponentLayout Slot08;

	public ComponentStyle Slot09;

	public IVehicleReset Slot10;

	public IAudioTrackHolder Slot11;

	public IRigidBodyHolder Slot12;

	public PositionComponent Slot13;

	public MovementData2 Slot14;
}
