/// <summary>
/// Entity node that bundles component references under one entity id for the ECS engines that query
/// it. The field names do not describe the types they hold (Chassis holds a WeaponConfig, for
/// example), so choose a field by its type rather than its name.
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
    public SlopeSettings Shields;
    public ISlopeState Sensors;
    public IForcePoint Fuel;
    public AerofoilComponent Hull;
    public IFrictionStiffness Cockpit;
    public EffectsComponent Lights;
    public IDistanceFactorHolder Audio;
    public IBrakeSettings Effects;
    public IAntiRoll Damage;
    public IWheelLoadHolder Radar;
    public WheelSlipData Inventory;
    public RecoilComponent Animation;
    public IDampingSource Physics;
    public IDownForce Input;
    public cqm Navigation;
    public EngineComponent2 Camera;
    public IAudioTrackHolder Health;
    public IForcePointComponent Score;
    public IGridCell GridCell;
}
