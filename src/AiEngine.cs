using BehaviorDesigner.Runtime;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

/// <summary>
/// Runs the AI bots: keeps each bot's friends and foes, by team, as bots come and go, gives each bot
/// the local player's robot as its human target, and ticks
/// every bot's behaviour tree once a frame, since the behaviour manager is set to update only when
/// told to. A disabled tree (a stunned bot) is skipped.
/// The game roots add it to the legacy engines root, which hands it no components: the bots' nodes
/// come from the entity engines root, which it joins once injected.
/// </summary>
internal sealed class AiEngine : INodesEngine, ITickable, Svelto.ES.Legacy.IEngine, IInitialize
{
    private readonly FasterList<AIAgentDataComponentsNode> _agents = new FasterList<AIAgentDataComponentsNode>();
    private IPlayerTargetGameObjectComponent _humanPlayer;

    [Inject]
    internal IEnginesRoot EnginesRoot { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        EnginesRoot.AddEngine(this);
    }

    System.Type[] Svelto.ES.Legacy.IEngine.AcceptedComponents()
    {
        return new System.Type[0];
    }

    void Svelto.ES.Legacy.IEngine.Add(Svelto.ES.Legacy.IComponent component)
    {
    }

    void Svelto.ES.Legacy.IEngine.Remove(Svelto.ES.Legacy.IComponent component)
    {
    }

    public System.Type[] AcceptedNodes()
    {
        return new[] { typeof(AIAgentDataComponentsNode), typeof(PlayerTargetNode) };
    }

    public void Add(INode node)
    {
        if (node is PlayerTargetNode)
        {
            _humanPlayer = (node as PlayerTargetNode).playerTargetGameObjectComponent;
            for (int i = 0; i < _agents.Count; i++)
                _agents[i].agentBehaviorTreeComponent.humanPlayerTargetComponent = _humanPlayer;
            return;
        }
        AIAgentDataComponentsNode agent = node as AIAgentDataComponentsNode;
        agent.agentBehaviorTreeComponent.humanPlayerTargetComponent = _humanPlayer;
        for (int i = 0; i < _agents.Count; i++)
        {
            AIAgentDataComponentsNode other = _agents[i];
            if (other.aiBotIdData.teamId == agent.aiBotIdData.teamId)
            {
                other.agentBehaviorTreeComponent.aiFriends.Add(agent);
                agent.agentBehaviorTreeComponent.aiFriends.Add(other);
            }
            else
            {
                other.agentBehaviorTreeComponent.aiFoes.Add(agent);
                agent.agentBehaviorTreeComponent.aiFoes.Add(other);
            }
        }
        _agents.Add(agent);
    }

    public void Remove(INode node)
    {
        AIAgentDataComponentsNode agent = node as AIAgentDataComponentsNode;
        if (agent == null)
            return;
        _agents.UnorderedRemove(agent);
        for (int i = 0; i < _agents.Count; i++)
        {
            IEnemyBehaviorTreeComponent other = _agents[i].agentBehaviorTreeComponent;
            other.aiFriends.UnorderedRemove(agent);
            other.aiFoes.UnorderedRemove(agent);
            other.visibleTargets.UnorderedRemove(agent);
        }
    }

    public void Tick(float deltaSec)
    {
        if (BehaviorManager.instance == null)
        {
            return;
        }
        for (int i = 0; i < _agents.Count; i++)
        {
            BehaviorTree tree = _agents[i].agentBehaviorTreeComponent.aiAgentBehaviorTree;
            if (tree != null && tree.enabled)
            {
                BehaviorManager.instance.Tick(tree);
            }
        }
    }
}
