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
                if (Hears(listener))
                    listener.Listen(message);
        }

        /// <summary>
        /// To the listeners of the root and of all its children, inactive ones too.
        /// </summary>
        public void DeepBroadcast<T>(T message)
        {
            foreach (IChainListener listener in _root.GetComponentsInChildren<IChainListener>(true))
                if (Hears(listener))
                    listener.Listen(message);
        }

        /// <summary>
        /// A chain root hands on what reaches it by broadcasting from its own transform, so it does
        /// not hear that broadcast itself.
        /// </summary>
        bool Hears(IChainListener listener)
        {
            return !(listener is IChainRoot) || ((Component)listener).transform != _root;
        }

        readonly Transform _root;
    }
}
