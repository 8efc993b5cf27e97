/*
 * Sets a damage boost on each TargetNode whenever the observer reports a state change. The boost
 * is read from the state's Coordinates at the node's team index. The handler is registered once
 * dependencies are injected and removed when the framework is destroyed.
 */
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class StatUpdateEngine : IInitialize, IQueryableNodeEngine, IWaitForFrameworkDestruction
{
    public StatUpdateEngine()
    {
    }

    [Inject] internal DataObserver Observer { private get; set; }

    IEngineNodeDB GetNodesDB()
    {
        return nodeDB;
    }

    public IEngineNodeDB nodesDB { set { nodeDB = value; } }

    void IInitialize.OnDependenciesInjected()
    {
        Observer.AddAction(OnStateChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Observer.RemoveAction(OnStateChanged);
    }

    void OnStateChanged(ref SerializedState state)
    {
        var nodes = GetNodesDB().QueryNodes<TargetNode>();
        for (var i = 0; i < nodes.Count; i++)
        {
            var node = nodes[i];
            var index = node.Stats.GetTeam();
            var value = state.Coordinates[index];
            // Only positive values are applied, so zero or negative keeps the node's previous
            // boost.
            if (value > 0) node.Movement.SetDamageBoost(state.Coordinates[index]);
        }
    }

    IEngineNodeDB nodeDB;
}
