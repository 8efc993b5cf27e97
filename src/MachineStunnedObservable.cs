/*
 * Observable of MachineStunnedData, adding nothing to the inherited Observable.
 */
using Svelto.Observer;

sealed class MachineStunnedObservable : Observable<MachineStunnedData>
{
}
