/*
 * A read-write enableEffectsScripts flag plus a read-only GameObject, cameraStunSoundObject.
 */
using UnityEngine;

interface IEffectsSettings
{
    bool enableEffectsScripts { get; set; }
    GameObject cameraStunSoundObject { get; }
}
