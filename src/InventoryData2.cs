/*
 * Holds fixed compressed and extended offsets, a settable travel and local position.
 */
using UnityEngine;

interface InventoryData2
{
    Vector3 compressedOffset { get; }

    Vector3 extendedOffset { get; }

    float travel { get; set; }

    Vector3 localPosition { get; set; }
}
