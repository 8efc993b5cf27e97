using System;

namespace Svelto.ECS
{
    /// <summary>
    /// What an engines root takes. What the engine does with entities follows from the other
    /// interfaces it implements.
    /// </summary>
    public interface IEngine
    {
    }

    /// <summary>
    /// An engine that reads the nodes database: the root sets nodesDB when the engine is added.
    /// </summary>
    public interface IQueryableNodeEngine : IEngine
    {
        IEngineNodeDB nodesDB { set; }
    }

    /// <summary>
    /// An engine told when it has been added to the root, once the root has set it up.
    /// </summary>
    public interface ICallBackOnAddEngine
    {
        void Ready();
    }
}

namespace Svelto.ECS.Internal
{
    /// <summary>
    /// An engine that is given the nodes of each entity built, and told when they go.
    /// </summary>
    public interface INodeEngine : IEngine
    {
        void Add(INode obj);
        void Remove(INode obj);
    }

    /// <summary>
    /// A node engine that says which node types it takes.
    /// </summary>
    public interface INodesEngine : INodeEngine
    {
        Type[] AcceptedNodes();
    }

    /// <summary>
    /// An engine whose nodes can be switched on and off without being removed.
    /// </summary>
    public interface IActivableNodeEngine : IEngine
    {
        void Enable(INode obj);
        void Disable(INode obj);
    }

    /// <summary>
    /// An engine that keeps struct nodes grouped in lists shared with the other such engines:
    /// the root hands it the shared lists when it is added.
    /// </summary>
    public interface IGroupedStructNodesEngine : IEngine
    {
        void CreateStructNodes(SharedGroupedStructNodesLists sharedStructNodeLists);
    }
}

namespace Svelto.ECS
{
    public interface IActivableNodeEngine<in TNodeType> : Internal.IActivableNodeEngine where TNodeType : INode
    {
    }

    public interface IGroupedStructNodesEngine<T> : Internal.IGroupedStructNodesEngine where T : struct, IGroupedStructNodeWithID
    {
    }
}
