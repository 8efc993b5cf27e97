/*
 * Keeps the node tables that EngineNodeDB reads, a registry of engines by accepted node type, and
 * a queue of built but not yet submitted entities. Building only queues an entity. SubmitNodes,
 * registered with the scheduler, moves the queued nodes into the tables and then calls Add on each
 * matching engine. The removal closure given to implementors undoes both steps for a single
 * entity.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS.Internal;
using Svelto.ECS.NodeSchedulers;

namespace Svelto.ECS
{
    /// <summary>
    /// Holds the engines and builds the entities. Building an entity makes its nodes from its
    /// descriptor at once; at the scheduler's next submission they are put in the nodes database
    /// and handed, through Add, to every engine that accepts their type. An implementor that is an
    /// IRemoveEntityComponent is given the action that removes the entity again: its nodes leave
    /// the database and the engines are told through Remove.
    /// </summary>
    public class EnginesRoot : IEnginesRoot, IEntityFactory
    {
        public EnginesRoot(NodeSubmissionScheduler nodeScheduler)
        {
            _nodeEngines = new Dictionary<Type, FasterList<INodeEngine>>();
            _nodesDB = new Dictionary<Type, FasterList<INode>>();
            _nodesDBdic = new Dictionary<Type, Dictionary<int, INode>>();
            _metaNodesDB = new Dictionary<Type, FasterList<INode>>();
            _metaNodesDBdic = new Dictionary<Type, Dictionary<int, INode>>();
            _sharedStructNodeLists = new SharedGroupedStructNodesLists();
            _nodesToAdd = new List<PendingNodes>();
            // The engine view gets these same dictionary instances, so what SubmitNodes adds shows
            // in queries at once.
            _engineNodeDB = new EngineNodeDB(_nodesDB, _nodesDBdic, _metaNodesDB, _metaNodesDBdic);

            // Registered last, after every field is set, so the callback never sees an
            // uninitialised table; when it runs is the scheduler's choice.
            nodeScheduler.Schedule(SubmitNodes);
        }

        public void AddEngine(IEngine engine)
        {
            // The database is assigned before Ready runs below, so Ready may already query nodes.
            IQueryableNodeEngine queryable = engine as IQueryableNodeEngine;
            if (queryable != null)
                queryable.nodesDB = _engineNodeDB;

            INodesEngine nodesEngine = engine as INodesEngine;
            if (nodesEngine != null)
            {
                // A type listed twice is registered twice, and that engine then gets Add and
                // Remove twice for each node of the type.
                foreach (Type type in nodesEngine.AcceptedNodes())
                {
                    FasterList<INodeEngine> engines;

                    if (_nodeEngines.TryGetValue(type, out engines) == false)
                    {
                        engines = new FasterList<INodeEngine>();
                        _nodeEngines.Add(type, engines);
                    }

                    // Engines are only called from SubmitNodes and RemoveEntity, so an engine
                    // added after a node was submitted is never given that node.
                    engines.Add(nodesEngine);
                }
            }

            IGroupedStructNodesEngine grouped = engine as IGroupedStructNodesEngine;
            if (grouped != null)
                grouped.CreateStructNodes(_sharedStructNodeLists);

            ICallBackOnAddEngine callback = engine as ICallBackOnAddEngine;
            if (callback != null)
                callback.Ready();
        }

        public void BuildEntity(int ID, EntityDescriptor ED)
        {
            // Uses group 0, the same as BuildEntityInGroup with groupID 0.
            Build(ED.BuildNodes(ID, 0), ED, false);
        }

        public void BuildEntityInGroup(int entityID, int groupID, EntityDescriptor ED)
        {
            Build(ED.BuildNodes(entityID, groupID), ED, false);
        }

        /// <summary>
        /// A meta entity holds data shared by other entities: its nodes reach the engines like any
        /// other, and are found in the database through the meta queries.
        /// </summary>
        public void BuildMetaEntity(int metaEntityID, EntityDescriptor ED)
        {
            // The true flag routes these nodes into the meta tables at submission and removal.
            Build(ED.BuildNodes(metaEntityID, 0), ED, true);
        }

        void Build(INode[] nodes, EntityDescriptor descriptor, bool isMeta)
        {
            // The nodes already exist now, but nothing reaches the tables or engines until
            // SubmitNodes runs.
            PendingNodes pending = new PendingNodes(nodes, isMeta);
            _nodesToAdd.Add(pending);

            foreach (object implementor in descriptor.implementors)
            {
                IRemoveEntityComponent remover = implementor as IRemoveEntityComponent;
                if (remover != null)
                    remover.removeEntity = () => RemoveEntity(pending);
            }
        }

        /// <summary>
        /// Nodes built while the engines are given nodes are submitted in the same call.
        /// </summary>
        void SubmitNodes()
        {
            // An engine's Add may build new entities, which land in _nodesToAdd, so the loop keeps
            // going until a pass queues nothing new.
            while (_nodesToAdd.Count > 0)
            {
                // Takes a copy and clears the queue, so entities built during Add go into the next
                // pass rather than into the list being walked.
                PendingNodes[] toAdd = _nodesToAdd.ToArray();
                _nodesToAdd.Clear();

                foreach (PendingNodes pending in toAdd)
                {
                    // Marked submitted before any engine sees it, so a removal called from inside
                    // Add takes the full removal path instead of just dequeuing.
                    pending.submitted = true;

                    // Every node of the whole batch enters the tables before any engine is told.
                    // With entities A and B in one pass, an engine's Add for A can already query
                    // B.
                    foreach (INode node in pending.nodes)
                        AddToDB(node, pending.isMeta);
                }

                foreach (PendingNodes pending in toAdd)
                {
                    foreach (INode node in pending.nodes)
                    {
                        FasterList<INodeEngine> engines;

                        // The lookup uses the node's exact runtime type, matching how engines
                        // registered their accepted types.
                        if (_nodeEngines.TryGetValue(node.GetType(), out engines))
                            foreach (INodeEngine engine in engines.ToArray())
                                engine.Add(node);
                    }
                }
            }
        }

        void RemoveEntity(PendingNodes entity)
        {
            // An entity that was never submitted is only taken out of the queue; no table or
            // engine ever held it.
            if (entity.submitted == false)
            {
                _nodesToAdd.Remove(entity);
                return;
            }

            // A second call for the same entity does nothing, so engines never get Remove twice
            // for it.
            if (entity.removed)
                return;

            entity.removed = true;

            foreach (INode node in entity.nodes)
            {
                // Work is done node by node. For an entity with nodes A and B, engines get Remove
                // for A while B is still in the tables.
                RemoveFromDB(node, entity.isMeta);

                FasterList<INodeEngine> engines;

                if (_nodeEngines.TryGetValue(node.GetType(), out engines))
                    foreach (INodeEngine engine in engines.ToArray())
                        engine.Remove(node);
            }
        }

        void AddToDB(INode node, bool isMeta)
        {
            Type type = node.GetType();
            Dictionary<Type, FasterList<INode>> lists = isMeta ? _metaNodesDB : _nodesDB;
            Dictionary<Type, Dictionary<int, INode>> byID = isMeta ? _metaNodesDBdic : _nodesDBdic;

            FasterList<INode> list;
            if (lists.TryGetValue(type, out list) == false)
            {
                list = new FasterList<INode>();
                lists.Add(type, list);
            }

            list.Add(node);

            Dictionary<int, INode> nodes;
            if (byID.TryGetValue(type, out nodes) == false)
            {
                nodes = new Dictionary<int, INode>();
                byID.Add(type, nodes);
            }

            // The indexer overwrites, so a second node of the same type and ID replaces the first
            // here while both stay in the list.
            nodes[node.ID] = node;
        }

        void RemoveFromDB(INode node, bool isMeta)
        {
            Type type = node.GetType();
            Dictionary<Type, FasterList<INode>> lists = isMeta ? _metaNodesDB : _nodesDB;
            Dictionary<Type, Dictionary<int, INode>> byID = isMeta ? _metaNodesDBdic : _nodesDBdic;

            FasterList<INode> list;
            if (lists.TryGetValue(type, out list))
                list.Remove(node);

            Dictionary<int, INode> nodes;
            INode stored;
            // The reference check keeps removal of an older, overwritten node from dropping the
            // newer node that now holds its ID.
            if (byID.TryGetValue(type, out nodes) && nodes.TryGetValue(node.ID, out stored) && ReferenceEquals(stored, node))
                nodes.Remove(node.ID);
        }

        /// <summary>
        /// One record per built entity, shared between the queue and the removal closure.
        /// </summary>
        sealed class PendingNodes
        {
            public PendingNodes(INode[] nodes, bool isMeta)
            {
                this.nodes = nodes;
                this.isMeta = isMeta;
            }

            public readonly INode[] nodes;
            public readonly bool isMeta;
            /// <summary>
            /// Set by SubmitNodes and used by RemoveEntity to choose between dequeuing and full
            /// removal.
            /// </summary>
            public bool submitted;
            /// <summary>
            /// Set on the first full removal so later calls return early.
            /// </summary>
            public bool removed;
        }

        readonly Dictionary<Type, FasterList<INodeEngine>> _nodeEngines;
        readonly Dictionary<Type, FasterList<INode>> _nodesDB;
        readonly Dictionary<Type, Dictionary<int, INode>> _nodesDBdic;
        readonly Dictionary<Type, FasterList<INode>> _metaNodesDB;
        readonly Dictionary<Type, Dictionary<int, INode>> _metaNodesDBdic;
        readonly SharedGroupedStructNodesLists _sharedStructNodeLists;
        readonly List<PendingNodes> _nodesToAdd;
        readonly EngineNodeDB _engineNodeDB;
    }
}
