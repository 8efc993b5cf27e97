/*
 * Groups seven component references for one entity identified through NodeWithID;
 * CombatEntityDescriptor builds it.
 */
using Svelto.ECS;

internal sealed class PlayerNode8 : NodeWithID
{
    public WeaponConfig Identity;
    public AmmoData Ammo;
    public IMaxSpeedSettings Input;
    public ControllerComponent Movement;
    public IHardwareRating Weapon;
    public IModifierInfo Audio;
    public CameraData Camera;
}
