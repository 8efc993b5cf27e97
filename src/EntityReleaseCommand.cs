/*
 * Command that takes an entity id through Inject, which must be called before Execute, then
 * reports that entity's death to the inventory provider and raises a value change of zero for it.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class EntityReleaseCommand : IInjectableCommand<int>, ICommand
{
    [Inject] internal IInventoryProvider World         { private get; set; }
    [Inject] internal WeaponEventBridge  EntityService { private get; set; }

    public void Execute()
    {
        // The as-cast yields null unless the injected provider also implements
        // INotificationListener, and the call below then throws.
        var listener = World as INotificationListener;
        listener.NotifyDeath(_entityId);
        EntityService.RaiseValueChanged(_entityId, 0u);
    }

    public ICommand Inject(int entityId)
    {
        _entityId = entityId;
        return this;
    }

    int _entityId;
}
