using Svelto.ECS;

/// <summary>
/// Node of a weapon that fires shots: its muzzles, aim and crosshair, its shot events, and the
/// progress of its cooldown.
/// </summary>
internal sealed class ItemNode21 : NodeWithID
{
    public CapsuleInfo transformComponent;
    public WeaponConfig weaponConfig;
    public IAimController aimController;
    public MountTransforms motionComponent;
    public CrosshairState projectileComponent;
    public IShotDirectionComponent shotDirectionComponent;
    public Emitter shootDataComponent;
    public IShotBlockedComponent blockedShotComponent;
    public IProgressTracker progressTracker;
}
