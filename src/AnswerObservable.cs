/// <summary>
/// An observable of `CompactRecord` values that adds no members to its base.
/// </summary>
internal sealed class AnswerObservable : Svelto.Observer.Observable<CompactRecord>
{
    public AnswerObservable()
    {
    }
}
