using Svelto.Observer;

/// <summary>
/// Dispatches the item that was enabled again.
/// </summary>
internal sealed class ItemDescriptorObservable : Observable<ItemDescriptor>
{
}
