using Svelto.ECS.Legacy;
using UnityEngine;

interface MachineEvents
{
    bool GetIsActive();
    void SetIsActive( bool isActive );
    Animation GetAnimation();
    string GetClipName();
    /// <summary>
    /// All four dispatchers carry the sender and an int.
    /// </summary>
    Dispatcher<MachineEvents, int> GetOnStart();
    Dispatcher<MachineEvents, int> GetOnStop();
    Dispatcher<MachineEvents, int> GetOnHit();
    Dispatcher<MachineEvents, int> GetOnReset();
    Dispatcher<MachineEvents, int> DestroyedEvent() { return GetOnStart(); }
    Dispatcher<MachineEvents, int> RemovedEvent() { return GetOnStop(); }
    Dispatcher<MachineEvents, int> ExtendedEvent() { return GetOnHit(); }
    Dispatcher<MachineEvents, int> RetractedEvent() { return GetOnReset(); }
    Dispatcher<MachineEvents, int> GetSelected() { return GetOnStart(); }
    Dispatcher<MachineEvents, int> GetDeselected() { return GetOnStop(); }
    Dispatcher<MachineEvents, int> __nfe0665d793acd1f5c06b5cc6() { return GetOnStop(); }
    Dispatcher<MachineEvents, int> __n313e3d1dd29f6dac51c2ceb9() { return GetOnReset(); }
    string GetAudioEvent() { return GetClipName(); }
    bool IsExtended() { return GetIsActive(); }
    void SetExtended( bool extended ) { SetIsActive( extended ); }
}
