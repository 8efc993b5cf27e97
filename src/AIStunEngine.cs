/*
 * Turns AI agents off while they are stunned and back on when the stun ends. Add and Remove attach
 * and detach OnAgentStunned on each StunnableNode's machineStunned event. When the event fires,
 * the handler uses the node database passed to the setter to find the agent node for that entity
 * ID.
 */
using Svelto.ECS;
using Svelto.ECS.Internal;
using Simulation;
using Simulation.SinglePlayer;

sealed class AIStunEngine : INodesEngine, IQueryableNodeEngine
{
    public AIStunEngine()
    {
    }

    public System.Type[] AcceptedNodes ()
    {
        return new [] { typeof(StunnableNode) };
    }

    public void Add(INode node)
    {
        if (node is StunnableNode)
        {
            StunnableNode agentNode = node as StunnableNode;

            agentNode.stunComponent.machineStunned.subscribers += OnAgentStunned;
        }
    }

    public void Remove(INode node)
    {
        if (node is StunnableNode)
        {
            StunnableNode agentNode = node as StunnableNode;

            // This must remove the same handler that Add attached, or the event keeps calling this
            // engine for a node that has been removed.
            agentNode.stunComponent.machineStunned.subscribers -= OnAgentStunned;
        }
    }

    IEngineNodeDB _nodesDB;

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    private IEngineNodeDB _iEngineDB()
    {
        return _nodesDB;
    }

    void OnAgentStunned(IMachineStunComponent machine, int entityID)
    {
        AIAgentDataComponentsNode agentNode;

        if (_iEngineDB().TryQueryNode<AIAgentDataComponentsNode>(entityID, out agentNode))
        {
            if (machine.stunned)
            {
                agentNode.agentBehaviorTreeComponent.aiAgentBehaviorTree.enabled = false;
                // Zeroes fire, both axes and the pulse flag, so inputs set before the stun are not
                // left applied while the behaviour tree is off.
                _Reset(agentNode.aiInputWrapper);
            }
            else
            {
                // Inputs are not restored here; they stay zero until the re-enabled tree writes
                // them again.
                agentNode.agentBehaviorTreeComponent.aiAgentBehaviorTree.enabled = true;
            }
        }
    }

    void _Reset(IAIInputWrapper aiWrapper)
    {
        aiWrapper.fire1 = 0;
        aiWrapper.forwardAxis = 0;
        aiWrapper.horizontalAxis = 0;
        aiWrapper.pulseAR = false;
    }
}
