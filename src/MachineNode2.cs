/*
 * Declares an ECS node with no logic that bundles nineteen component references for one machine,
 * on top of what NodeWithID provides. Each field should be read by its declared type, and the
 * constructor is empty.
 */
using Svelto.ECS;
using Simulation;
using Simulation.Hardware;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Weapons;


internal sealed class MachineNode2 : NodeWithID
{
    public BodyData Health;

    public MovementData2 Weapon;

    public IVehicleTuning Shield;

    public CountdownTimer3 Movement;

    public IMovable Collider;

    public HoverState Renderer;

    public IFlagSet Inventory;

    public AnalogInputSource Timer;

    public HealthData Stats;

    public IMachineFunctionalComponent FunctionalComponent;

    public ILoggable Targeting;

    public ForceAccumulator Effects;

    public IScalable Audio;

    public IDualParameter Animation;

    public ISpawnable Physics;

    public EngineSoundParams Team;

    public IInputSource Owner;

    public IRangeSource Network;

    public IMachineStunComponent StunComponent;

    public MachineNode2()
    {

    }
}
