/*
 * Command that broadcasts a weapon selection over the network, using the slot data given through
 * Inject.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class BroadcastWeaponSelectCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private INetworkEventDispatcher _network;
    private ItemSlotData _slotData;

    [Inject]
    public INetworkEventDispatcher Network
    {
        private get { return _network; }
        set { _network = value; }
    }

    public IDispatchableCommand Inject(object dependency)
    {
        // Inject must receive an ItemSlotData before Execute runs, because Execute reads its
        // WeaponIndex and also sends the whole object as the event payload.
        _slotData = dependency as ItemSlotData;
        return this;
    }

    public void Execute()
    {
        Network.DispatchIntEventAlt(NetworkEvent.BroadcastWeaponSelect, _slotData.WeaponIndex, _slotData);
    }
}
