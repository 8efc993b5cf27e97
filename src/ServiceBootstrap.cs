/*
 * Once dependencies are injected, adds a routine to the injected notifier's task list. When that
 * routine first runs, it dispatches ClientUnregistered with a new MessageBase and then ends.
 */
using System.Collections;
using RCNetwork.Events;
using Svelto.IoC;

sealed class ServiceBootstrap : IInitialize
{
    [Inject]
    internal WorldSwitchNotifier TaskCollection { get; private set; }

    [Inject]
    internal INetworkCommandDispatcher NetworkEvents { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        TaskCollection.GetTasks().Add(UnregisterClientRoutine());
    }

    IEnumerator UnregisterClientRoutine()
    {
        NetworkEvents.DispatchCommandOne(NetworkEvent.ClientUnregistered, new MessageBase());
        yield break;
    }
}
