namespace Svelto.Observer.InterNamespace
{
    /// <summary>
    /// Listens to an observable of DispatchType and runs its actions with the value turned into
    /// ActionType by TypeMap, so the two sides need not share a type.
    /// </summary>
    public abstract class Observer<DispatchType, ActionType>
    {
        protected Observer(Observable<DispatchType> observable)
        {
            observable.Notify += OnObservableDispatched;
        }

        public void AddAction(ObserverAction<ActionType> action)
        {
            _actions += action;
        }

        public void RemoveAction(ObserverAction<ActionType> action)
        {
            _actions -= action;
        }

        protected abstract ActionType TypeMap(ref DispatchType dispatchNotification);

        void OnObservableDispatched(ref DispatchType dispatchNotification)
        {
            if (_actions == null)
                return;

            ActionType actionType = TypeMap(ref dispatchNotification);
            _actions(ref actionType);
        }

        ObserverAction<ActionType> _actions;
    }
}
