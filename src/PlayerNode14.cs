/*
 * Svelto.ECS node, identified through NodeWithID, that bundles nine component references for one
 * entity.
 */
using Svelto.ECS;

internal sealed class PlayerNode14 : NodeWithID
{
	public WeaponConfig Identity;

	public EngineComponent2 Health;

	public TransformData Transform;

	public AmmoData Movement;

	public IMaxSpeedSettings Weapons;

	public DamageData Damage;

	public AerofoilComponent Team;

	public LoadoutData Loadout;

	public RankingData Ranking;
}
