using Svelto.ECS;

/// <summary>
/// Node of a tracked machine as a whole, matched by type: its owner, body, input, camera angle
/// and the stats and states that VehiclePhysicsEngine2 averages over its tracks and drives with.
/// </summary>
internal sealed class TankTrackMachineNode : NodeWithID
{
    public WeaponConfig omg;
    public MovementData2 omh;
    public IStoppedState omi;
    public AudioComponent3 omj;
    public IMaxSpeedSettings omk;
    public DriveState oml;
    public IScalarValue omm;
    public ITurnRateValue omn;
    public IAmountValue omo;
    public IBoolFlags omp;
    public IVehicleDamage omq;
    public IVector3Properties omr;
    public IVectorValue oms;
    public ComponentLayout omt;
    public ComponentStyle omu;
    public AerofoilComponent omv;
    public LifetimeComponent omw;
}
