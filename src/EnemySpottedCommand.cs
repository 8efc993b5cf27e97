using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// An enemy spotted by a teammate: its id goes to the spotting engine through the spotted-ids
/// source.
/// </summary>
sealed class EnemySpottedCommand : IDispatchableCommandWithDependency
{
    ByteValueSerializer _data;

    [Inject]
    public IntEventSource SpottedIds { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        _data = dependency as ByteValueSerializer;
        return this;
    }

    public void Execute()
    {
        int spottedId = _data.value;
        SpottedIds.Dispatch(ref spottedId);
    }
}
