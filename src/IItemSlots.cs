/*
 * Slot count and a TargetTrackingData array are read-write, while the selected slot is read-only
 * and sits alongside an int Dispatcher typed with this interface.
 */
using Svelto.ECS.Legacy;

interface IItemSlots
{
    int GetSlotCount();
    void SetSlotCount(int count);
    TargetTrackingData[] GetTrackingData();
    void SetTrackingData(TargetTrackingData[] data);
    int GetSelectedSlot();
    Dispatcher<IItemSlots, int> GetSlotChangedDispatcher();
}
