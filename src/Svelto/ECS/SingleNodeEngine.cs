using System;
using Svelto.ECS.Internal;

namespace Svelto.ECS
{
    /// <summary>
    /// An engine of one node type: it is given each node of that type through Add and Remove.
    /// </summary>
    public abstract class SingleNodeEngine<TNodeType> : INodesEngine where TNodeType : INode
    {
        public Type[] AcceptedNodes()
        {
            return _acceptedNodes;
        }

        public void Add(INode obj)
        {
            Add((TNodeType)obj);
        }

        public void Remove(INode obj)
        {
            Remove((TNodeType)obj);
        }

        protected abstract void Add(TNodeType node);
        protected abstract void Remove(TNodeType node);

        static readonly Type[] _acceptedNodes = { typeof(TNodeType) };
    }
}
