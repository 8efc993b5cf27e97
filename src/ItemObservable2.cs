/// <summary>
/// An observable whose notifications carry InGameStatsData values to its observers.
/// </summary>
internal sealed class ItemObservable2 : Svelto.Observer.Observable<InGameStatsData> {
    public ItemObservable2() {
    }
}
