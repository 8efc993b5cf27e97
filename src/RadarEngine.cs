/*
 * Runs a timed radar per tank node. An activation, from the local player's node event or from the
 * observer passed in, marks the node active and starts its timer; Tick counts each active timer
 * down, and expiry switches it off. The radar BoolObservable gets true on a friendly activation
 * and false once no friendly radar is left active. Only local activations send a network command.
 */
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using RCNetwork;
using RCNetwork.Events;

sealed class RadarEngine : SingleNodeEngine<TankNode>, IQueryableNodeEngine, ITickable
{
    /// <summary>
    /// Built from the player id when the local player's node is added, and sent with each local
    /// activation command.
    /// </summary>
    ByteValueSerializer radarData;
    BoolObservable _RadarEvent;

    public RadarEngine(IntObserver5 activator, BoolObservable radarEvent)
    {
        activator.AddAction(ActivateRadar);
        _RadarEvent = radarEvent;
    }

    [Inject]
    internal INetworkCommandDispatcher Context { private get; set; }

    public IEngineNodeDB nodesDB { private get; set; }

    public void Tick(float deltaSec)
    {
        FasterReadOnlyListCast<INode, TankNode> radarNodes = nodesDB.QueryNodes<TankNode>();

        for (int index = 0; index < radarNodes.Count; index++)
        {
            TankNode node = radarNodes[index];
            if (node.health.isRadarActive.value)
            {
                // Example: a 10 second duration reaches 0 after 20 ticks of 0.5. Remaining time
                // can dip below zero before RadarOff runs, e.g. 0.3 minus 0.5 gives -0.2.
                node.health.radarRemainingTime -= deltaSec;

                if (node.health.radarRemainingTime <= 0)
                    RadarOff(node);
            }
        }
    }

    protected override void Add(TankNode node)
    {
        if (node.rotation.IsLocalPlayer())
        {
            radarData = new ByteValueSerializer(node.rotation.GetPlayerId());
            node.position.GetActivationEvent().subscribers += ActivateRadar;
        }
    }

    protected override void Remove(TankNode node)
    {
        if (node.rotation.IsLocalPlayer())
        {
            node.position.GetActivationEvent().subscribers -= ActivateRadar;
        }
    }

    void ActivateRadar(ModuleEquipEvent ps, int senderEntityID)
    {
        TankNode node;
        // An already active radar is ignored, so a repeated activation neither resets the timer
        // nor sends the command again.
        if (nodesDB.TryQueryNode(senderEntityID, out node) && !node.health.isRadarActive.value)
        {
            Context.DispatchCommandOne(NetworkEvent.RadarModuleActivated, radarData);
            ActivateRadar(node);
            node.owner.activationConfirmed.Dispatch(ref senderEntityID);
        }

    }

    private void ActivateRadar(ref int senderEntityID)
    {
        FasterReadOnlyListCast<INode, TankNode> radarNodes = nodesDB.QueryNodes<TankNode>();

        for (int index = 0; index < radarNodes.Count; index++)
        {
            TankNode node = radarNodes[index];
            // Matches on player id, not entity id, and stops at the first match; this path
            // dispatches no network command.
            if (node.rotation.GetPlayerId() == senderEntityID)
            {
                ActivateRadar(node);
                break;
            }
        }
    }

    private void ActivateRadar(TankNode node)
    {
        node.health.isRadarActive.value = true;
        node.health.radarRemainingTime = node.weapon.radarDuration;

        // Enemy radars are timed like any other but never raise the true event.
        if (node.rotation.IsEnemy() == false)
        {
            bool OnOff = true;
            _RadarEvent.Dispatch(ref OnOff);
        }
    }

    private void RadarOff(TankNode node)
    {
        node.health.isRadarActive.value = false;
        // With two friendly radars active, the first to expire raises nothing and the second
        // raises false.
        if (!AtLeastOneRadarActive())
        {
            bool OnOff = false;
            _RadarEvent.Dispatch(ref OnOff);
        }
    }

    private bool AtLeastOneRadarActive()
    {
        FasterReadOnlyListCast<INode, TankNode> radarNodes = nodesDB.QueryNodes<TankNode>();

        for (int index = 0; index < radarNodes.Count; index++)
        {
            TankNode node = radarNodes[index];
            if (node.rotation.IsEnemy() == false && node.health.isRadarActive.value)
                return true;
        }

        return false;
    }
}
