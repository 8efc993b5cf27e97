using System;
using Svelto.ECS.Internal;

namespace Svelto.ECS
{
    /// <summary>
    /// An engine of several node types, which says itself which ones and handles them.
    /// </summary>
    public abstract class MultiNodesEngine : INodesEngine
    {
        public abstract Type[] AcceptedNodes();
        public abstract void Add(INode obj);
        public abstract void Remove(INode obj);
    }

    /// <summary>
    /// An engine of two node types: each node goes to the AddNode and RemoveNode of its own type
    /// (its exact type, as node classes may derive from one another).
    /// </summary>
    public abstract class MultiNodesEngine<T, U> : INodesEngine where T : INode where U : INode
    {
        public Type[] AcceptedNodes()
        {
            return _acceptedNodes;
        }

        public void Add(INode obj)
        {
            if (obj.GetType() == typeof(T))
                AddNode((T)obj);
            else
                AddNode((U)obj);
        }

        public void Remove(INode obj)
        {
            if (obj.GetType() == typeof(T))
                RemoveNode((T)obj);
            else
                RemoveNode((U)obj);
        }

        protected abstract void AddNode(T node);
        protected abstract void RemoveNode(T node);
        protected abstract void AddNode(U node);
        protected abstract void RemoveNode(U node);

        static readonly Type[] _acceptedNodes = { typeof(T), typeof(U) };
    }

    /// <summary>
    /// An engine of three node types: each node goes to the AddNode and RemoveNode of its type.
    /// </summary>
    public abstract class MultiNodesEngine<T, U, V> : INodesEngine where T : INode where U : INode where V : INode
    {
        public Type[] AcceptedNodes()
        {
            return _acceptedNodes;
        }

        public void Add(INode obj)
        {
            if (obj.GetType() == typeof(T))
                AddNode((T)obj);
            else if (obj.GetType() == typeof(U))
                AddNode((U)obj);
            else
                AddNode((V)obj);
        }

        public void Remove(INode obj)
        {
            if (obj.GetType() == typeof(T))
                RemoveNode((T)obj);
            else if (obj.GetType() == typeof(U))
                RemoveNode((U)obj);
            else
                RemoveNode((V)obj);
        }

        protected abstract void AddNode(T node);
        protected abstract void RemoveNode(T node);
        protected abstract void AddNode(U node);
        protected abstract void RemoveNode(U node);
        protected abstract void AddNode(V node);
        protected abstract void RemoveNode(V node);

        static readonly Type[] _acceptedNodes = { typeof(T), typeof(U), typeof(V) };
    }
}
