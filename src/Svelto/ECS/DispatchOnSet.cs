using System;

namespace Svelto.ECS
{
    /// <summary>
    /// A value that tells its listeners, with the sender's ID, each time it is set.
    /// </summary>
    public class DispatchOnSet<T>
    {
        public DispatchOnSet(int senderID)
        {
            _senderID = senderID;
        }

        public T value
        {
            get { return _value; }
            set
            {
                _value = value;

                if (_subscribers != null)
                    _subscribers(_senderID, value);
            }
        }

        public void NotifyOnValueSet(Action<int, T> action)
        {
            _subscribers += action;
        }

        public void StopNotify(Action<int, T> action)
        {
            _subscribers -= action;
        }

        protected T _value;
        protected readonly int _senderID;
        protected Action<int, T> _subscribers;
    }

    /// <summary>
    /// A value that tells its listeners, with the sender's ID, only when it is set to a different
    /// value.
    /// </summary>
    public class DispatchOnChange<T> : DispatchOnSet<T> where T : IEquatable<T>
    {
        public DispatchOnChange(int senderID) : base(senderID)
        {
        }

        public new T value
        {
            get { return _value; }
            set
            {
                if (value.Equals(_value) == false)
                    base.value = value;
            }
        }
    }
}
