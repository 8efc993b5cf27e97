using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Builds the entity of a machine each time its load is requested (the player event hub's refreshed
/// event), with the leg controller that it keys by the machine's id and hands the machine's legs,
/// and drives the leg controllers: input and gait every frame, leg forces every physics step. This
/// default strategy builds the controller of a machine that carries its own input (the local
/// player's), steering by the camera where the controls ask; a game mode binds a subclass
/// (AIBotEntityBuilder2) that builds the bots'. AIBotEntityBuilderBase does the same for mech legs.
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

    /// <summary>
    /// Handed to the local player's leg controller, which steers by the camera under camera control.
    /// </summary>
    [Inject]
    internal CameraAlignmentTracker AlignmentTracker { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        EventBus.AddRefreshed(OnLoadRequested);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.RemoveRefreshed(OnLoadRequested);
    }

    void OnLoadRequested(LoadRequest request)
    {
        BuildEntity(request);
        CubeLegController legController;
        if (legControllers.TryGetValue(request.Descriptor.ShotIndex, out legController))
        {
            foreach (Transform part in request.Descriptor.Muzzles)
            {
                CubeLeg leg = part.GetComponent<CubeLeg>();
                if (leg != null)
                {
                    legController.AddLeg(leg);
                }
            }
        }
    }

    protected virtual void BuildEntity(LoadRequest request)
    {
        MachineInputWrapper input = request.Descriptor.Root.GetComponentInChildren<MachineInputWrapper>();
        if (input != null)
        {
            legControllers[request.Descriptor.ShotIndex] = new CubeLegController(request.Descriptor.Root, input, PhysicsLayers.HoverMask, AlignmentTracker, rectifierListener);
        }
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
