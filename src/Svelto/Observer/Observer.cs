using System;

namespace Svelto.Observer
{
    /// <summary>
    /// Listens to an observable that carries no value and runs the actions added to it.
    /// </summary>
    public abstract class Observer
    {
        protected Observer(Observable observable)
        {
            observable.Notify += OnObservableDispatched;
        }

        public void AddAction(Action action)
        {
            _actions += action;
        }

        public void RemoveAction(Action action)
        {
            _actions -= action;
        }

        void OnObservableDispatched()
        {
            if (_actions != null)
                _actions();
        }

        Action _actions;
    }
}
