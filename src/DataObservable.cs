/*
 * Gives an Observable of InGameStatsData its own concrete, sealed type.
 */
using Svelto.Observer;

internal sealed class DataObservable : Observable<InGameStatsData> {
}
