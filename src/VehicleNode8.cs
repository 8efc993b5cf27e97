/// <summary>
/// Node holding one component reference per vehicle subsystem. Field names do not match their
/// types, so go by the type when wiring.
/// </summary>
internal sealed class VehicleNode8 : Svelto.ECS.NodeWithID
{
    public WeaponConfig Chassis;
    public PositionComponent Suspension;
    public MovementData2 Wheels;
    public ISideProvider Steering;
    public AnimationData Brakes;
    public IPendingForces Thrusters;
    public WheelData Aerofoils;
    public IMaxSpeedSettings Flaps;
    public IMotorSettings Rotors;
    public AmmoData Weapons;
    public SlopeFrictionSettings Shields;
    public elw Sensors;
    public IForcePoint Fuel;
    public AerofoilComponent Hull;
    public dvz Cockpit;
    public EffectsComponent Lights;
    public awb Audio;
    public cnr Effects;
    public cus Damage;
    public ddd Radar;
    public WheelSlipData Inventory;
    public RecoilComponent Animation;
    public bwz Physics;
    public IDownForce Input;
    public cqm Navigation;
    public EngineComponent2 Camera;
    public coy Health;
    public bdl Score;
}
