/*
 * Entity node carrying a weapon config and shot stats.
 */
using Svelto.ECS;

internal sealed class TargetNode : NodeWithID
{
	public WeaponConfig Stats;

	public ShotStats Movement;
}
