using Svelto.ECS;

/// <summary>
/// Entity node bundling the components the engines read for a player. Field names do not always
/// match their types, so go by the type.
/// </summary>
internal sealed class PlayerEntityNode : NodeWithID
{
	public PositionComponent                                            Position;
	public HitEvents                                                    HitEvents;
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

	// The names that the projectile engines read these components under.
	public PositionComponent afif { get { return Position; } }
	public HitEvents afig { get { return HitEvents; } }
	public HitEvents hitEvents { get { return HitEvents; } }
	public CubeInfoSource afik { get { return CubeInfo; } }
	public IDualRange afil { get { return DualRange; } }
	public IRangeSetting afim { get { return RangeSetting; } }
	public ActivationStateComponent afin { get { return ActivationState; } }
	public IStatsBlock afio { get { return Stats; } }
	public IExplosionSettings afiq { get { return ExplosionSettings; } }
	public WeaponRuntimeData afir { get { return WeaponData; } }
}
