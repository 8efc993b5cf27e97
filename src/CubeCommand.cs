using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class CubeCommand : IDispatchableCommandWithDependency
{
    [Inject]
    internal EntityGroupWriter InventoryService { private get; set; }
    [Inject]
    internal TargetRegistryService SlotService { private get; set; }

    TargetPayload payload;

    public IDispatchableCommand Inject(object value)
    {
        payload = value as TargetPayload;
        return this;
    }

    public void Execute()
    {
        // Writes only when there is something to write and the owner/target pair is registered. A
        // non-TargetPayload injection leaves payload null and throws here.
        if (payload.Entities.Count > 0 && SlotService.HasTarget(payload.OwnerId, payload.TargetId))
        {
            int index = SlotService.GetTargetIndex(payload.OwnerId, payload.TargetId);
            InventoryService.WriteGroup(payload.Entities, index, payload.Options, payload.OwnerId);
        }
    }
}
