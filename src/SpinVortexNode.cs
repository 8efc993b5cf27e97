using Simulation.Hardware.Weapons;
using Svelto.ECS;

/// <summary>
/// Entity node of a spinning weapon's looks: the vortex shown above a spin threshold, the heat
/// glow of its barrels, and the barrel transform that turns with the spin.
/// </summary>
internal sealed class SpinVortexNode : NodeWithID
{
	public IWeaponSpinVortexEffectComponent spinVortexComponent;

	public IWeaponHeatEffectComponent heatEffectComponent;

	public IWeaponSpinTransformComponent spinTransformComponent;
}
