/*
 * Command that captures an ItemSlotData through Inject and then sends it with the WeaponSelect
 * network event on Execute.
 */
using RCNetwork.Events;

using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class WeaponSelectCommand : IDispatchableCommandWithDependency
{
    [Inject] public INetworkCommandDispatcher EventDispatcher {private get; set;}

    private ItemSlotData _experiance;

    public IDispatchableCommand Inject(object casted_obj)
    {
        // The as-cast gives null for any other type, and Execute then dispatches that null.
        _experiance = casted_obj as ItemSlotData;
        // Returns itself so the caller can chain straight into Execute.
        return this;
    }

    public void Execute()
    {
        EventDispatcher.DispatchCommandOne(NetworkEvent.WeaponSelect, _experiance);
    }
}
