using System;

namespace Svelto.ECS.Legacy
{
    /// <summary>
    /// An event of a component: Dispatch tells the subscribers, with the component that sends it.
    /// </summary>
    public class Dispatcher<S, T>
    {
        public event Action<S, T> subscribers;

        public Dispatcher(S sender)
        {
            _sender = sender;
        }

        public void Dispatch(ref T value)
        {
            if (subscribers != null)
                subscribers(_sender, value);
        }

        readonly S _sender;
    }

    /// <summary>
    /// An event of a component that carries only a value.
    /// </summary>
    public class Dispatcher<T>
    {
        public event Action<T> subscribers;

        public void Dispatch(ref T value)
        {
            if (subscribers != null)
                subscribers(value);
        }
    }
}
