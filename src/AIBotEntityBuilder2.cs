/*
 * Turns load requests into simulation entities. A visible request gets a leg controller, built
 * from the descriptor's root object and the AI input wrapper found under it, plus a bot name
 * component. Both go into a machine entity that the injected factory builds under the descriptor's
 * shot index. Any other request is handed to the base strategy.
 */
using System.Diagnostics;
using Simulation.SinglePlayer.AlignmentRectifier;
using Svelto.ECS;
using Svelto.IoC;

sealed class AIBotEntityBuilder2 : EntityBuildStrategy
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEntityFactory _entityFactory;

    public AIBotEntityBuilder2()
    {
        
    }

    [Inject]
    public IEntityFactory EntityFactory
    {
        get { return _entityFactory; }
        private set { _entityFactory = value; }
    }

    protected override void BuildEntity(LoadRequest request)
    {
        if (true == request.IsVisible)
        {
            int groupId = request.Descriptor.ShotIndex;
            AIBotNameComponent botNameComponent =
                new
                    AIBotNameComponent(request
                        .Label);
            var simulationVehicle =
                new CubeLegController(request.Descriptor.Root,
                    (MachineInputData) request.Descriptor.Root
                        .GetComponentInChildren<
                            AIInputWrapper>(), PhysicsLayers.BeamMask, rectifierListener);
            // The controller is also kept under the shot index that serves as the entity group, so
            // a second visible request with the same index replaces the earlier entry.
            legControllers[groupId] = simulationVehicle;
            var entityDescriptor =
                new
                    MachineEntityDescriptor(new object[] {
                        simulationVehicle,
                        botNameComponent
                    });
            EntityFactory.
                BuildEntity(groupId, entityDescriptor);
        }
        else
        {
            base.BuildEntity(request);
        }
    }
}
