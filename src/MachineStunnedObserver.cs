/*
 * Typed observer bound to a MachineStunnedObservable that receives MachineStunnedData
 * notifications.
 */
using Svelto.Observer;
using Svelto.Observer.IntraNamespace;

internal sealed class MachineStunnedObserver : Observer<MachineStunnedData>
{
    public MachineStunnedObserver(MachineStunnedObservable observable) : base(observable)
    {
    }
}
