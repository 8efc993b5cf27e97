/*
 * Gives engines read access to the four node tables that EnginesRoot owns and fills: per-type
 * lists and per-type ID dictionaries, each in a normal and a meta form. The constructor keeps the
 * very dictionaries it is given, so every query sees the root's current contents. The list and
 * dictionary queries create and store an empty entry for a type not yet seen, so a view taken
 * before any node of that type exists still fills later. The single-node lookups only read.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;

namespace Svelto.ECS
{
    /// <summary>
    /// The engines' view of an engines root's nodes. QueryNode throws for a missing node; the Try
    /// forms say whether there is one.
    /// </summary>
    public class EngineNodeDB : IEngineNodeDB
    {
        internal EngineNodeDB(Dictionary<Type, FasterList<INode>> nodesDB,
                              Dictionary<Type, Dictionary<int, INode>> nodesDBdic,
                              Dictionary<Type, FasterList<INode>> metaNodesDB,
                              Dictionary<Type, Dictionary<int, INode>> metaNodesDBdic)
        {
            // These are references to the root's own tables, not copies; EnginesRoot's constructor
            // passes in the dictionaries it fills at submission.
            _nodesDB = nodesDB;
            _nodesDBdic = nodesDBdic;
            _metaNodesDB = metaNodesDB;
            _metaNodesDBdic = metaNodesDBdic;
        }

        /// <summary>
        /// A live view: nodes submitted later show in it.
        /// </summary>
        public FasterReadOnlyListCast<INode, T> QueryNodes<T>() where T : INode
        {
            // ListOf may add an empty list to _nodesDB, so this query writes to the shared table
            // the first time a type is asked for.
            return new FasterReadOnlyListCast<INode, T>(ListOf(_nodesDB, typeof(T)));
        }

        /// <summary>
        /// The nodes of the type by entity ID, as a live view.
        /// </summary>
        public ReadOnlyDictionary<int, INode> QueryIndexableNodes<T>() where T : INode
        {
            // DictionaryOf may add an empty dictionary for the type, for the same reason as
            // QueryNodes.
            return new ReadOnlyDictionary<int, INode>(DictionaryOf(_nodesDBdic, typeof(T)));
        }

        public FasterReadOnlyListCast<INode, T> QueryMetaNodes<T>() where T : INode
        {
            // Meta nodes have no indexable query here; by ID they are reached through
            // TryQueryMetaNode or TryQueryNode.
            return new FasterReadOnlyListCast<INode, T>(ListOf(_metaNodesDB, typeof(T)));
        }

        public T QueryNode<T>(int ID) where T : INode
        {
            T node;

            // Because this goes through TryQueryNode, it also returns a meta node whose meta
            // entity has this ID.
            if (TryQueryNode(ID, out node) == false)
                throw new ECSException("Node of type " + typeof(T).Name + " not found for ID " + ID);

            return node;
        }

        /// <summary>
        /// A node of a meta entity is found by its meta entity's ID too.
        /// </summary>
        public bool TryQueryNode<T>(int ID, out T node) where T : INode
        {
            // The normal table is tried first. For example, if ID 5 has a node of type T in both
            // tables, the normal one is returned and the meta one is never read.
            return TryQuery(_nodesDBdic, ID, out node) || TryQuery(_metaNodesDBdic, ID, out node);
        }

        public T QueryMetaNode<T>(int metaEntityID) where T : INode
        {
            T node;

            if (TryQueryMetaNode(metaEntityID, out node) == false)
                throw new ECSException("Meta node of type " + typeof(T).Name + " not found for ID " + metaEntityID);

            return node;
        }

        public bool TryQueryMetaNode<T>(int metaEntityID, out T node) where T : INode
        {
            // Looks only in the meta table, so a normal node with the same ID is never returned
            // here.
            return TryQuery(_metaNodesDBdic, metaEntityID, out node);
        }

        static FasterList<INode> ListOf(Dictionary<Type, FasterList<INode>> db, Type type)
        {
            FasterList<INode> nodes;

            if (db.TryGetValue(type, out nodes) == false)
            {
                nodes = new FasterList<INode>();
                // Adding after a TryGetValue miss cannot hit a duplicate key, since the key was
                // just found absent.
                db.Add(type, nodes);
            }

            return nodes;
        }

        static Dictionary<int, INode> DictionaryOf(Dictionary<Type, Dictionary<int, INode>> db, Type type)
        {
            Dictionary<int, INode> nodes;

            if (db.TryGetValue(type, out nodes) == false)
            {
                nodes = new Dictionary<int, INode>();
                db.Add(type, nodes);
            }

            return nodes;
        }

        static bool TryQuery<T>(Dictionary<Type, Dictionary<int, INode>> db, int ID, out T node) where T : INode
        {
            Dictionary<int, INode> nodes;
            INode found;

            // The table is keyed by typeof(T) exactly, while AddToDB keys nodes by their runtime
            // type. A query for a base type or interface therefore returns false even when a
            // derived node has the ID.
            if (db.TryGetValue(typeof(T), out nodes) && nodes.TryGetValue(ID, out found))
            {
                // The cast holds because an entry under typeof(T) was stored under its own runtime
                // type, which is T.
                node = (T)found;
                return true;
            }

            // On a miss the out value is default(T), which is null for reference node types.
            node = default(T);
            return false;
        }

        readonly Dictionary<Type, FasterList<INode>> _nodesDB;
        readonly Dictionary<Type, Dictionary<int, INode>> _nodesDBdic;
        readonly Dictionary<Type, FasterList<INode>> _metaNodesDB;
        readonly Dictionary<Type, Dictionary<int, INode>> _metaNodesDBdic;
    }
}
