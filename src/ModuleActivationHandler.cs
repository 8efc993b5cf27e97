/*
 * Reacts when an energy module's activation is confirmed for the local player. Add and Remove
 * subscribe and unsubscribe the node's activation event. Once confirmed, the handler notifies the
 * node owner, runs a local command carrying the player id, and sends the same payload over the
 * network.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class ModuleActivationHandler : SingleNodeEngine<EntityNode10>, IQueryableNodeEngine, IInitialize
{
    [Inject]
    internal INetworkCommandDispatcher EngineContext { private get; set; }

    [Inject]
    internal ICommandFactory CommandFactory { private get; set; }
    
    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }
    
    public void OnDependenciesInjected()
    {
        _onActivateEnergyModule = CommandFactory.Build<ValueDispatchCommand>();
    }

    protected override void Add(EntityNode10 entityStructRef)
    {
        // Only local-player bodies subscribe, so confirmations for other players never reach this
        // engine.
        if (entityStructRef.body.IsLocalPlayer())
        {
            entityStructRef.equipEvent.GetActivationEvent().subscribers += onEnergyModuleConfirmedAction;
        }
    }

    protected override void Remove(EntityNode10 entityStructRef)
    {
        if (entityStructRef.body.IsLocalPlayer())
        {
            // Mirrors Add so a removed node leaves no handler attached to its event.
            entityStructRef.equipEvent.GetActivationEvent().subscribers -= onEnergyModuleConfirmedAction;
        }
    }
    
    void onEnergyModuleConfirmedAction(ModuleEquipEvent moduleEvent, int playerId)
    {
        EntityNode10 confirmationEntityStruct;
        
        // If no node exists under the reported player id, nothing is dispatched or sent.
        if (_nodesDB.TryQueryNode(playerId, out confirmationEntityStruct))
        {
            confirmationEntityStruct.owner.activationConfirmed.Dispatch(ref playerId);

            // The single serializer instance is overwritten on each confirmation and then shared
            // by the local command and the network dispatch.
            _commandData.value = confirmationEntityStruct.body.GetPlayerId();
            _onActivateEnergyModule.Inject(_commandData).Execute();
        
            EngineContext.DispatchCommandTwo(NetworkEvent.EnergyModuleActivated, _commandData);
        }
    }

    ValueDispatchCommand _onActivateEnergyModule = null;
    
    ByteValueSerializer _commandData = new ByteValueSerializer(-1);

    IEngineNodeDB _nodesDB;
}
