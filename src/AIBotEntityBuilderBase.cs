using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// The mech legs' side of the machines' builders, beside EntityBuildStrategy's: each time a
/// machine's load is requested it builds the machine's mech leg controller, keyed by the machine's id,
/// and hands it the machine's mech legs; it ticks the controllers (the jump's input every frame, the
/// legs every physics step). This base builds the controller of a machine that carries its own
/// input (the local player's); a game mode binds a subclass (AIBotEntityBuilder) that builds the
/// bots'.
/// </summary>
internal class AIBotEntityBuilderBase : IInitialize, IWaitForFrameworkDestruction, ITickable, IPhysicallyTickable
{
    /// <summary>
    /// Keyed by the machine's id; building a machine again replaces its controller.
    /// </summary>
    protected readonly Dictionary<int, IBotComponent> wmy = new Dictionary<int, IBotComponent>();

    protected WeaponTargetMap awfd;

    protected MachineStunnedObserver awff;

    PlayerEventHub _eventBus;

    [Inject]
    internal PlayerEventHub EventBus { private get { return _eventBus; } set { _eventBus = value; } }

    [Inject]
    internal WeaponTargetMap TargetMap { private get { return awfd; } set { awfd = value; } }

    /// <summary>
    /// Handed to each controller, which lets go of its input while its machine is stunned.
    /// </summary>
    [Inject]
    internal MachineStunnedObserver StunObserver { private get { return awff; } set { awff = value; } }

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
        BuildBotEntity(request);
        IBotComponent controller;
        if (wmy.TryGetValue(request.Descriptor.ShotIndex, out controller))
        {
            foreach (Transform part in request.Descriptor.Muzzles)
            {
                CubeMechLeg leg = part.GetComponent<CubeMechLeg>();
                if (leg != null)
                {
                    controller.AddLeg(leg);
                }
            }
        }
    }

    protected virtual void BuildBotEntity(LoadRequest botData)
    {
        GameObject root = botData.Descriptor.Root;
        MachineInputWrapper input = root.GetComponentInChildren<MachineInputWrapper>();
        if (input != null)
        {
            int id = botData.Descriptor.ShotIndex;
            AIBotInitializer controller = new AIBotInitializer(root, awfd, input, PhysicsLayers.HoverMask, awff);
            controller.ajba(id);
            wmy[id] = controller;
        }
    }

    /// <summary>
    /// Puts every machine's feet back as new legs stand, after the machine was moved (a teleport).
    /// </summary>
    public void wnv()
    {
        foreach (IBotComponent controller in wmy.Values)
        {
            controller.ResetLegs();
        }
    }

    public void Tick(float deltaSec)
    {
        foreach (IBotComponent controller in wmy.Values)
        {
            controller.UpdateJumpState(deltaSec);
        }
    }

    public void PhysicsTick(float deltaSec)
    {
        foreach (IBotComponent controller in wmy.Values)
        {
            controller.UpdateLegs(deltaSec);
        }
    }
}
