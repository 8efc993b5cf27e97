using System;
using System.Collections.Generic;
using Svelto.DataStructures;

namespace Svelto.ECS
{
    /// <summary>
    /// The lists of struct nodes that the grouped engines share: one list a node type and group.
    /// </summary>
    public class SharedGroupedStructNodesLists
    {
        internal FasterList<T> GetList<T>(int groupID) where T : struct
        {
            Dictionary<int, object> groups;

            if (_lists.TryGetValue(typeof(T), out groups) == false)
            {
                groups = new Dictionary<int, object>();
                _lists.Add(typeof(T), groups);
            }

            object list;

            if (groups.TryGetValue(groupID, out list) == false)
            {
                list = new FasterList<T>();
                groups.Add(groupID, list);
            }

            return (FasterList<T>)list;
        }

        readonly Dictionary<Type, Dictionary<int, object>> _lists = new Dictionary<Type, Dictionary<int, object>>();
    }

    /// <summary>
    /// An engine's view of the shared lists of one struct node type, by group.
    /// </summary>
    public class StructGroupNodes<T> where T : struct, IGroupedStructNodeWithID
    {
        public StructGroupNodes(SharedGroupedStructNodesLists container)
        {
            _container = container;
        }

        public void Add(int groupID, T node)
        {
            _container.GetList<T>(groupID).Add(node);
        }

        /// <summary>
        /// Removes the node of the same ID from the group; the order of the group is not kept.
        /// </summary>
        public void Remove(int groupID, T node)
        {
            FasterList<T> list = _container.GetList<T>(groupID);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == node.ID)
                {
                    list.UnorderedRemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// The group's array as it stands, with the number of nodes in it.
        /// </summary>
        public T[] GetList(int groupID, out int numberOfItems)
        {
            return _container.GetList<T>(groupID).ToArrayFast(out numberOfItems);
        }

        readonly SharedGroupedStructNodesLists _container;
    }
}
