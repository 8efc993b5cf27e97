/*
 * Entity node bundling a weapon's shell particle component, its owning weapon config and its
 * emitter.
 */
using Simulation.Hardware.Weapons;

sealed class WeaponShellNode : Svelto.ECS.NodeWithID
{
	public IWeaponShellParticlesComponent shellParticles;

	public WeaponConfig shellOwner;

	public Emitter shellEmitter;
}
