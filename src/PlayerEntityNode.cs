/*
 * Svelto ECS node that groups a player's component references next to NodeWithID. It has no logic,
 * so systems read and write these references through the public fields. Each field's type, not its
 * name, determines what it holds.
 */
using Svelto.ECS;

internal sealed class PlayerEntityNode : NodeWithID
{
	public PositionComponent                                            Position;
	public HitEvents                                                    HitEvents;
	/// <summary>
	/// Shares the IItemHolder type with AuxiliaryComponent, so only the field name separates the
	/// two.
	/// </summary>
	public IItemHolder                                                  Inventory;
	public ProjectileMotion                                             Health;
	public ShotStats                                                    Movement;
	public CubeInfoSource                                               CubeInfo;
	public IDualRange                                                   DualRange;
	public IRangeSetting                                                RangeSetting;
	public ActivationStateComponent                                     ActivationState;
	public IStatsBlock                                                  Stats;
	public IItemHolder                                                          AuxiliaryComponent;
	public IExplosionSettings                                           ExplosionSettings;
	public WeaponRuntimeData                                            WeaponData;
}
