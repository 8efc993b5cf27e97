/*
 * Node bundling one entity's spin event, spin audio, position and camera receiver components.
 */
using Simulation.Hardware.Weapons;
using Svelto.ECS;

internal sealed class WeaponSpinNode2 : NodeWithID
{
	public IWeaponSpinEventComponent SpinEvents;

	public IWeaponSpinAudioComponent SpinAudio;

	public PositionComponent Spin;

	public IReceiver Camera;
}
