/*
 * Svelto ECS node that bundles a squad member's component references next to NodeWithID. It has no
 * logic, and each field's type determines what it holds.
 */
using Svelto.ECS;

internal sealed class SquadMemberNode : NodeWithID
{
	public IItemHolder                               ItemHolder;
	public HealthComponent                           Ammo;
	public ClanSettings                              ClanSettings;
	public CrosshairState                            Crosshair;
	public MotionState                               MotionState;
	public PositionComponent                         Transform;
	public IAimController                            Vitals;
	public Emitter                                   Score;
	public WeaponConfig                              Visibility;
}
