namespace Svelto.Observer.IntraNamespace
{
    /// <summary>
    /// An observer whose actions take the very value the observable dispatches.
    /// </summary>
    public class Observer<DispatchType> : InterNamespace.Observer<DispatchType, DispatchType>
    {
        public Observer(Observable<DispatchType> observable) : base(observable)
        {
        }

        protected override DispatchType TypeMap(ref DispatchType dispatchNotification)
        {
            return dispatchNotification;
        }
    }
}
