/// <summary>
/// Engine of the battle registered by the composition root with no dependency, after the aerofoil
/// force engine: the aerofoil force controller, which nothing else registers, summing a machine's
/// wings and rudders into the totals that the force engine applies.
/// </summary>
internal sealed class BattleAerofoilForceController : AerofoilForceController
{
}
