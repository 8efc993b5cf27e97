/*
 * Command that takes a StatusPayload through Inject and passes its two values to ResolveHits,
 * second value first.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ScoreUpdateCommand : IDispatchableCommandWithDependency
{
    [Inject]
    internal ShotResolver ScoreService { private get; set; }

    private StatusPayload _payload;

    public void Execute()
    {
        int first = _payload.GetFirstValue();
        int second = _payload.GetSecondValue();
        ScoreService.ResolveHits(second, first);
    }

    /// <summary>
    /// Must run before Execute. A dependency that is not a StatusPayload leaves the payload null.
    /// </summary>
    public IDispatchableCommand Inject(object dependency)
    {
        _payload = dependency as StatusPayload;
        return this;
    }
}
