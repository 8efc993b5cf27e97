/*
 * Exposes a read-only array of level playing flags, settable last spin, turn and lift values, and
 * a previous forward vector.
 */
using UnityEngine;

internal interface AmmoComponent
{
    bool[] isLevelPlaying { get; }
    float lastSpinParam { get; set; }
    float lastTurnParam { get; set; }
    float lastLiftParam { get; set; }
    Vector3 previousForward { get; set; }
}
