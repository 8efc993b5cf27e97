/*
 * Creates a sound coroutine with delay, attach flag, index and target, and plays click and confirm
 * sounds.
 */
using System.Collections;
using UnityEngine;

interface SoundPlayerBase
{
    IEnumerator CreateSoundRoutine( float delay, bool attach, int index, GameObject target );
    void PlayClickSound( GameObject effect );
    void PlayConfirmSound( GameObject effect );
}
