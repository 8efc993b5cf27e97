using Svelto.Observer;

/// <summary>
/// Dispatches the item whose cooldown finished.
/// </summary>
internal sealed class ItemUsageDispatcher : Observable<ItemDescriptor>
{
}
