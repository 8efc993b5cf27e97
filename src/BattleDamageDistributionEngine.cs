/// <summary>
/// Engine of the battle registered by the composition root with no dependency, among the
/// projectile engines: the damage distribution engine, which nothing else registers, spreading a
/// straight shot's damage over the cubes that it hits.
/// </summary>
internal sealed class BattleDamageDistributionEngine : DamageDistributionEngine
{
}
