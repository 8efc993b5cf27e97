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
        // The payload's first field is the id of the machine healed (a player's, or a team base's);
        // its owner is registered.
        if (payload.blocks.Count > 0)
        {
            int ownerId = SlotService.GetOwnerId(payload.victimTargetType, payload.blockType);
            if (SlotService.HasTarget(ownerId, payload.blockType, payload.victimTargetType))
            {
                int index = SlotService.GetTargetIndex(ownerId, payload.blockType, payload.victimTargetType);
                InventoryService.WriteGroup(payload.blocks, index, payload.victimTargetType, ownerId);
            }
        }
    }
}
