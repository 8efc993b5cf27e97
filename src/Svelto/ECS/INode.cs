namespace Svelto.ECS
{
    /// <summary>
    /// What an engine is given of an entity: the entity's ID and, in the fields of the node's
    /// class, the entity's components.
    /// </summary>
    public interface INode
    {
        int ID { get; }
    }

    /// <summary>
    /// A node held by value; the builder sets its ID.
    /// </summary>
    public interface IStructNodeWithID : INode
    {
        new int ID { get; set; }
    }

    /// <summary>
    /// A struct node that also carries the group its entity was built in.
    /// </summary>
    public interface IGroupedStructNodeWithID : IStructNodeWithID
    {
        int groupID { get; set; }
    }

    /// <summary>
    /// The base of class nodes: the builder sets the ID and fills each public field from the
    /// entity's implementors.
    /// </summary>
    public class NodeWithID : INode
    {
        public int ID
        {
            get { return _ID; }
        }

        internal int _ID;
    }
}
