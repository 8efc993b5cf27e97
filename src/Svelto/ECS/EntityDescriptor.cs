using System.Collections.Generic;

namespace Svelto.ECS
{
    /// <summary>
    /// Says which nodes an entity has and holds the objects (implementors) that their fields are
    /// filled from.
    /// </summary>
    public class EntityDescriptor
    {
        protected EntityDescriptor(INodeBuilder[] nodesToBuild, params object[] componentsImplementor)
        {
            _nodesToBuild = new List<INodeBuilder>(nodesToBuild);
            _implementors = new List<object>();
            if (componentsImplementor != null)
                _implementors.AddRange(componentsImplementor);
        }

        /// <summary>
        /// More nodes for this entity alone; the descriptor's class keeps its own list.
        /// </summary>
        public void AddNodes(params INodeBuilder[] nodesWithID)
        {
            _nodesToBuild.AddRange(nodesWithID);
        }

        public void AddImplementors(params object[] componentsImplementor)
        {
            _implementors.AddRange(componentsImplementor);
        }

        internal List<object> implementors
        {
            get { return _implementors; }
        }

        internal INode[] BuildNodes(int ID, int groupID)
        {
            object[] implementors = _implementors.ToArray();
            INode[] nodes = new INode[_nodesToBuild.Count];

            for (int i = 0; i < _nodesToBuild.Count; i++)
                nodes[i] = _nodesToBuild[i].Build(ID, groupID, implementors);

            return nodes;
        }

        readonly List<INodeBuilder> _nodesToBuild;
        readonly List<object> _implementors;
    }

    /// <summary>
    /// The descriptor of an entity of a single node type.
    /// </summary>
    public class GenericEntityDescriptor<T> : EntityDescriptor where T : NodeWithID, new()
    {
        public GenericEntityDescriptor(params object[] componentsImplementor) : base(_nodesToBuild, componentsImplementor)
        {
        }

        static readonly INodeBuilder[] _nodesToBuild = { new NodeBuilder<T>() };
    }

    /// <summary>
    /// The descriptor of an entity whose nodes are made by the six builders given as types.
    /// </summary>
    public class GenericMixedEntityDescriptor<T, U, V, W, X, Y> : EntityDescriptor
        where T : INodeBuilder, new() where U : INodeBuilder, new() where V : INodeBuilder, new()
        where W : INodeBuilder, new() where X : INodeBuilder, new() where Y : INodeBuilder, new()
    {
        public GenericMixedEntityDescriptor(params object[] componentsImplementor) : base(_nodesToBuild, componentsImplementor)
        {
        }

        static readonly INodeBuilder[] _nodesToBuild = { new T(), new U(), new V(), new W(), new X(), new Y() };
    }

    /// <summary>
    /// Builds the descriptor of the entity of the object it stands on; extra implementors join
    /// those of the object.
    /// </summary>
    public interface IEntityDescriptorHolder
    {
        EntityDescriptor BuildDescriptorType(object[] extraImplentors);
    }

    /// <summary>
    /// The implementor through which an entity can remove itself: the engines root sets
    /// removeEntity when the entity is built.
    /// </summary>
    public interface IRemoveEntityComponent
    {
        System.Action removeEntity { get; set; }
    }
}
