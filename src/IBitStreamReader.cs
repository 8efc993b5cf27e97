/*
 * Reads its state from a Unity BitStream through Deserialize.
 */
using UnityEngine;

internal interface IBitStreamReader
{
    void Deserialize(BitStream stream);
}
