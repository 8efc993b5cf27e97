/*
 * Plays a node's shoot animation from its start whenever the node's activator reports firing. It
 * subscribes when an ActivatorNode is added and unsubscribes when the node is removed. The node
 * database must be set before any event fires, because the handler looks the node up by ID.
 */
using Svelto.ECS;

internal sealed class WeaponFireEngine2 : SingleNodeEngine<ActivatorNode>, IQueryableNodeEngine, IEngine
{
    IEngineNodeDB _nodesDB;

    public IEngineNodeDB GetNodeDatabase()
    {
        return _nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    protected override void Add(ActivatorNode node)
    {
        node.activatorData.PositionChanged().subscribers += OnFired;
    }

    protected override void Remove(ActivatorNode node)
    {
        node.activatorData.PositionChanged().subscribers -= OnFired;
    }

    void OnFired(FireSource source, int nodeId)
    {
        ActivatorNode node;

        // A node that is no longer in the database is skipped without error.
        if (GetNodeDatabase().TryQueryNode<ActivatorNode>(nodeId, out node))
        {
            ClanModel state = node.activatorState;
            state.animator.Play(state.shootAnimationName, -1, 0f);
        }
    }
}
