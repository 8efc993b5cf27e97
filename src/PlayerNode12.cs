/*
 * Node that groups, under one id, the weapon, movement, animation, ammo, aerofoil, engine, wheel
 * and recoil data of a player entity, so that systems can read and write each part directly.
 */
using Svelto.ECS;

sealed class PlayerNode12 : NodeWithID
{
    public WeaponConfig      weaponConfig;
    public PositionComponent positionComponent;
    public MovementData2     movementData;
    public AnimationData     animationData;
    public IMaxSpeedSettings maxSpeedSettings;
    public IMotorSettings    motorSettings;
    public AmmoData          ammoData;
    public AerofoilComponent aerofoilComponent;
    public IWheelSpeed               Shield;
    public IWheelLoadHolder               auxiliaryComponent;
    public EngineComponent2  engineComponent;
    public WheelSlipData     wheelSlipData;
    public RecoilComponent   recoilComponent;
}
