using Simulation.Hardware.Weapons;
using Svelto.ECS;

/// <summary>
/// Entity node of a chaingun: the spin of its barrels, the timings of the spin, and its owner.
/// </summary>
internal sealed class ChaingunNode : NodeWithID
{
	public IWeaponSpinStateComponent spinStateComponent;

	public IWeaponSpinStatsComponent spinSettings;

	public WeaponConfig ownerComponent;
}
