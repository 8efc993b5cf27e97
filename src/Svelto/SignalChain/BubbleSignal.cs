using UnityEngine;

namespace Svelto.SignalChain
{
    /// <summary>
    /// Sends a message up from a transform to the nearest object, it or one of its parents, that
    /// holds a component of type T; each such component of it listens to it. Nothing happens when
    /// there is none.
    /// </summary>
    public class BubbleSignal<T> where T : class
    {
        public BubbleSignal(Transform from)
        {
            _from = from;
        }

        /// <summary>
        /// Both forms reach the nearest object's Ts alone; a T that is an IChainRoot broadcasts down
        /// again what it wants.
        /// </summary>
        public void Dispatch<M>(M message)
        {
            Deliver(message);
        }

        public void TargetedDispatch<M>(M message)
        {
            Deliver(message);
        }

        void Deliver(object message)
        {
            for (Transform current = _from; current != null; current = current.parent)
            {
                T[] targets = current.GetComponents<T>();

                if (targets.Length > 0)
                {
                    foreach (T target in targets)
                    {
                        IChainListener listener = target as IChainListener;
                        if (listener != null)
                            listener.Listen(message);
                    }

                    return;
                }
            }
        }

        readonly Transform _from;
    }
}
