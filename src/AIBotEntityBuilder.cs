/*
 * Builds the entity for a visible bot load request: it wraps the bot's root object, the
 * AIInputWrapper found under it and the beam physics mask in an AIBotInitializer, stores that in
 * wmy and registers it with a name component through the injected entity factory. Requests that
 * are not visible go to the base builder.
 */
using Simulation.SinglePlayer.AlignmentRectifier;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class AIBotEntityBuilder : AIBotEntityBuilderBase
{
    private IEntityFactory _entityFactory;

    [Inject]
    public IEntityFactory EntityFactory
    {
        get
        {
            return this._entityFactory;
        }
        private set
        {
            this._entityFactory = value;
        }
    }

    protected override void BuildBotEntity(LoadRequest botData)
    {
        if (botData.IsVisible)
        {
            // ShotIndex serves as both the entity id and the key into wmy, so the two stay
            // matched.
            int id = botData.Descriptor.ShotIndex;
            AIBotNameComponent botName = new AIBotNameComponent(botData.Label);
            AIBotInitializer botInitializer = new AIBotInitializer(botData.Descriptor.Root, awfd, (MachineInputData)botData.Descriptor.Root.GetComponentInChildren<AIInputWrapper>(), PhysicsLayers.BeamMask, awff);
            botInitializer.ajba(id);
            wmy[id] = (IBotComponent)botInitializer;
            EntityDescriptor entity = new NodeEntityDescriptor(new object[] { botInitializer, botName });
            this.EntityFactory.BuildEntity(id, entity);
        }
        else
        {
            base.BuildBotEntity(botData);
        }
    }
}
