using Svelto.DataStructures;

namespace Svelto.ECS
{
    /// <summary>
    /// The nodes of the entities built so far, by node type and by entity ID; meta entities are
    /// kept apart.
    /// </summary>
    public interface IEngineNodeDB
    {
        FasterReadOnlyListCast<INode, T> QueryNodes<T>() where T : INode;
        ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode;
        T QueryNode<T>(int ID) where T : INode;
        bool TryQueryNode<T>(int ID, out T node) where T : INode;

        FasterReadOnlyListCast<INode, T> QueryMetaNodes<T>() where T : INode;
        T QueryMetaNode<T>(int metaEntityID) where T : INode;
        bool TryQueryMetaNode<T>(int metaEntityID, out T node) where T : INode;
    }
}
