/// <summary>
/// Advances the entity in Target keyed by the injected message's channel by half the seconds since
/// the message's Timeout value. Inject must run before Execute, and a channel with no entity is
/// skipped.
/// </summary>
internal sealed class ApplyElapsedTimeCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    private ChannelMessage _message;
    [Svelto.IoC.Inject]
    public EntityMap Target { get; set; }
    public void Execute() {
        if (Target.ContainsEntity(_message.Channel)) {
            // Example: Time.time 12 and Timeout 10 give an elapsed value of 1.
            float elapsed = (UnityEngine.Time.time - _message.Timeout) * 0.5f;
            var entity = Target.GetEntity(_message.Channel);
            entity.AdvanceTime(elapsed);
        }
    }
    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency) {
        _message = dependency as ChannelMessage;
        return this;
    }
}
