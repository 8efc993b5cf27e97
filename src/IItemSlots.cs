using Svelto.ECS.Legacy;

interface IItemSlots
{
    int GetSlotCount();
    void SetSlotCount(int count);
    TargetTrackingData[] GetTrackingData();
    void SetTrackingData(TargetTrackingData[] data);
    int GetSelectedSlot();
    Dispatcher<IItemSlots, int> GetSlotChangedDispatcher();
    TargetTrackingData[] __ncea4e929675503bfc39b57ce() { return GetTrackingData(); }
    TargetTrackingData[] GetTargets() { return GetTrackingData(); }
    void __n038760eecc5520f1dcc35ad9(TargetTrackingData[] data) { SetTrackingData(data); }
    void SetHits(TargetTrackingData[] data) { SetTrackingData(data); }
}
