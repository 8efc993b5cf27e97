using System;

namespace Svelto.Observer
{
    /// <summary>
    /// The source side: Dispatch hands a value to every observer built on this observable.
    /// </summary>
    public abstract class Observable<DispatchType>
    {
        public event ObserverAction<DispatchType> Notify;

        public void Dispatch(ref DispatchType dispatchType)
        {
            if (Notify != null)
                Notify(ref dispatchType);
        }

        public void Dispatch(DispatchType dispatchType)
        {
            Dispatch(ref dispatchType);
        }
    }

    /// <summary>
    /// An observable that carries no value.
    /// </summary>
    public abstract class Observable
    {
        public event Action Notify;

        public void Dispatch()
        {
            if (Notify != null)
                Notify();
        }
    }
}
