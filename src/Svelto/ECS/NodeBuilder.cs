using System;
using System.Collections.Generic;
using System.Reflection;

namespace Svelto.ECS
{
    /// <summary>
    /// Builds one node of an entity: sets its ID and fills each public instance field of the node
    /// with the implementor whose type fits the field's type.
    /// </summary>
    public interface INodeBuilder
    {
        INode Build(int ID, int groupID, object[] implementors);
        Type GetNodeType();
    }

    public class NodeBuilder<NodeType> : INodeBuilder where NodeType : NodeWithID, new()
    {
        public INode Build(int ID, int groupID, object[] implementors)
        {
            NodeType node = new NodeType();
            node._ID = ID;
            NodeFiller.Fill(node, implementors);

            return node;
        }

        public Type GetNodeType()
        {
            return typeof(NodeType);
        }
    }

    /// <summary>
    /// Builds a node held by value; a grouped one is also given the group its entity is built in.
    /// </summary>
    public class StructNodeBuilder<NodeType> : INodeBuilder where NodeType : struct, IStructNodeWithID
    {
        public INode Build(int ID, int groupID, object[] implementors)
        {
            IStructNodeWithID node = new NodeType();
            node.ID = ID;

            IGroupedStructNodeWithID grouped = node as IGroupedStructNodeWithID;
            if (grouped != null)
                grouped.groupID = groupID;

            NodeFiller.Fill(node, implementors);

            return node;
        }

        public Type GetNodeType()
        {
            return typeof(NodeType);
        }
    }

    static class NodeFiller
    {
        /// <summary>
        /// A field that no implementor fits, or that two fit when its type does not allow it, is a
        /// wiring fault of the descriptor and throws.
        /// </summary>
        internal static void Fill(INode node, object[] implementors)
        {
            foreach (FieldInfo field in FieldsOf(node.GetType()))
            {
                object implementor = Find(field.FieldType, implementors);

                if (implementor == null)
                    throw new ECSException("No implementor of " + field.FieldType.Name + " for the field " +
                                           field.Name + " of the node " + node.GetType().Name);

                field.SetValue(node, implementor);
            }
        }

        static object Find(Type fieldType, object[] implementors)
        {
            object found = null;

            if (implementors == null)
                return null;

            foreach (object implementor in implementors)
            {
                if (implementor == null || fieldType.IsInstanceOfType(implementor) == false || ReferenceEquals(implementor, found))
                    continue;

                if (found == null)
                    found = implementor;
                else if (fieldType.IsDefined(typeof(SkipDoubleImplementorCheckAttribute), false) == false)
                    throw new ECSException("Two implementors of " + fieldType.Name + ": " + found.GetType().Name +
                                           " and " + implementor.GetType().Name);
            }

            return found;
        }

        static FieldInfo[] FieldsOf(Type nodeType)
        {
            FieldInfo[] fields;

            lock (_fields)
            {
                if (_fields.TryGetValue(nodeType, out fields) == false)
                {
                    fields = nodeType.GetFields(BindingFlags.Public | BindingFlags.Instance);
                    _fields.Add(nodeType, fields);
                }
            }

            return fields;
        }

        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
    }

    public class ECSException : Exception
    {
        public ECSException(string message) : base(message)
        {
        }
    }
}
