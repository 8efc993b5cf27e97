/*
 * Command given a BaseThreatData through Inject; Execute turns the injected ticker's tracking on
 * when that data reports a threat and off otherwise.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ConditionalCommand : IDispatchableCommandWithDependency
{
    [Inject]
    internal DefendBaseBonusTicker Owner { get; private set; }

    BaseThreatData _Request;

    public IDispatchableCommand Inject(object command)
    {
        _Request = command as BaseThreatData;
        return this;
    }

    public void Execute()
    {
        if (_Request.IsThreatening())
            Owner.EnableTracking();
        else
            Owner.DisableTracking();
    }
}
