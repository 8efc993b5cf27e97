/*
 * Keeps a multicast callback that takes an ItemCategory and an int. Listeners can be added or
 * removed from any thread without a lock, and Notify invokes every current listener.
 */
using System;
using System.Threading;

sealed class ItemCategoryNotifier
{
    /// <summary>
    /// Starts as an empty lambda, so Notify with no listeners runs only that.
    /// </summary>
    Action<ItemCategory, int> inventorySlotEvent = (itemCategory, amount) => { };

    public void AddListener(Action<ItemCategory, int> callback)
    {
        Action<ItemCategory, int> currentCallback = inventorySlotEvent;
        Action<ItemCategory, int> previousCallback;
        do
        {
            previousCallback = currentCallback;

            var newCallback = (Action<ItemCategory, int>)Delegate.Combine(previousCallback, callback);
            // CompareExchange stores the combined delegate only if the field still holds the
            // snapshot; otherwise it returns what another thread wrote, and the loop rebuilds from
            // that.
            currentCallback = Interlocked.CompareExchange(ref inventorySlotEvent, newCallback, previousCallback);
        }
        while (!ReferenceEquals(currentCallback, previousCallback));

    }
    public void RemoveListener(Action<ItemCategory, int> callback)
    {
        Action<ItemCategory, int> currentCallback = inventorySlotEvent;
        Action<ItemCategory, int> previousCallback;
        do
        {
            previousCallback = currentCallback;

            var newCallback = (Action<ItemCategory, int>)Delegate.Remove(previousCallback, callback);
            currentCallback = Interlocked.CompareExchange(ref inventorySlotEvent, newCallback, previousCallback);
        }
        while (!ReferenceEquals(currentCallback, previousCallback));
    }

    public void Notify(ItemCategory itemCategory, int amount)
    {
        inventorySlotEvent(itemCategory, amount);
    }
}
