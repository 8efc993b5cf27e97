using System.Collections;
using UnityEngine;

interface SoundPlayerBase
{
    /// <summary>
    /// Returns an IEnumerator that a caller can step over frames, for example as a Unity coroutine.
    /// </summary>
    IEnumerator SpawnEffect( float delay, bool attach, int index, GameObject target );
    void AttachEffect( GameObject effect );
    void DetachEffect( GameObject effect );
}
