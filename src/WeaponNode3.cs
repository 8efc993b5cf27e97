/*
 * Node bundling the components a weapon engine reads; weaponBody and weaponActivation share one
 * component type.
 */
using Svelto.ECS;

internal sealed class WeaponNode3 : NodeWithID
{
	public PositionComponent weaponData;
	public ActivationStateComponent weaponBody;
	public TrailSettings weaponState;
	public ProjectileMotion weaponSlot;
	public ActivationStateComponent weaponActivation;
	public IDualRange weaponStats;
	public HitEvents weaponEffects;
}
