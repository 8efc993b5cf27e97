/*
 * Holds an active flag, an animation and clip name, and dispatchers for start, stop, hit and
 * reset.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

interface MachineEvents
{
    bool GetIsActive();
    void SetIsActive( bool isActive );
    Animation GetAnimation();
    string GetClipName();
    Dispatcher<MachineEvents, int> GetOnStart();
    Dispatcher<MachineEvents, int> GetOnStop();
    Dispatcher<MachineEvents, int> GetOnHit();
    Dispatcher<MachineEvents, int> GetOnReset();
}
