using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

/// <summary>
/// Builds the entity of a machine each time its load is requested (the player event hub's refreshed
/// event) and drives the leg controllers built for machines: input and gait every frame, leg forces
/// every physics step. This default strategy builds nothing itself; a game mode binds a subclass
/// (AIBotEntityBuilder2) that builds the machines it owns and stores their leg controllers.
/// </summary>
internal class EntityBuildStrategy : IInitialize, IWaitForFrameworkDestruction, ITickable, IPhysicallyTickable
{
    /// <summary>
    /// Keyed by the machine's group id; building a machine again replaces its controller.
    /// </summary>
    protected readonly Dictionary<int, CubeLegController> legControllers = new Dictionary<int, CubeLegController>();

    protected MachineStunnedObserver rectifierListener;

    PlayerEventHub _eventBus;

    [Inject]
    internal PlayerEventHub EventBus { private get { return _eventBus; } set { _eventBus = value; } }

    /// <summary>
    /// Handed to each leg controller, which locks its legs while the machine is stunned.
    /// </summary>
    [Inject]
    internal MachineStunnedObserver RectifierListener { private get { return rectifierListener; } set { rectifierListener = value; } }

    void IInitialize.OnDependenciesInjected()
    {
        EventBus.AddRefreshed(BuildEntity);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.RemoveRefreshed(BuildEntity);
    }

    protected virtual void BuildEntity(LoadRequest request)
    {
    }

    /// <summary>
    /// Marks every machine as jumping and locks its legs, so no leg pushes from where it stood
    /// before the machine was moved (a teleport); the legs take hold again when the lock runs out.
    /// </summary>
    public void ResetLegs()
    {
        foreach (CubeLegController legController in legControllers.Values)
        {
            legController.ResetLegs();
        }
    }

    public void Tick(float deltaSec)
    {
        foreach (CubeLegController legController in legControllers.Values)
        {
            legController.UpdateLegs(deltaSec);
        }
    }

    public void PhysicsTick(float deltaSec)
    {
        foreach (CubeLegController legController in legControllers.Values)
        {
            legController.UpdateLegsPhysics(deltaSec);
        }
    }
}
