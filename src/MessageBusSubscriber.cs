/*
 * Calls the inherited Mark each time SignalEvents reports a session start; it subscribes once
 * injection is done.
 */
using Svelto.IoC;

internal sealed class MessageBusSubscriber : ElapsedTimer, IInitialize
{
    [Inject]
    internal SignalEvents Bus { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        Bus.AddStarted((SessionEvent sessionEvent) => Mark());
    }
}
