/*
 * Gives read-only access to one Unity GameObject through audioGO.
 */
using UnityEngine;

interface IAudioOwner
{
    GameObject audioGO { get; }
}
