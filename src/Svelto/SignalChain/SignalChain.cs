using UnityEngine;

namespace Svelto.SignalChain
{
    /// <summary>
    /// Sends messages down from a root transform to the IChainListener components below it.
    /// </summary>
    public class SignalChain
    {
        public SignalChain(Transform root)
        {
            _root = root;
        }

        /// <summary>
        /// To the listeners on the root's own object.
        /// </summary>
        public void Send<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponents<IChainListener>())
                listener.Listen(message);
        }

        /// <summary>
        /// To the listeners of the root and of its active children.
        /// </summary>
        public void Broadcast<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponentsInChildren<IChainListener>(false))
                listener.Listen(message);
        }

        /// <summary>
        /// To the listeners of the root and of all its children, inactive ones too.
        /// </summary>
        public void DeepBroadcast<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponentsInChildren<IChainListener>(true))
                listener.Listen(message);
        }

        readonly Transform _root;
    }
}
