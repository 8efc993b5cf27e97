/*
 * Empty sealed MonoBehaviour with no fields or methods; attaching it adds no behaviour.
 */
using UnityEngine;

internal sealed class LocallyControlTeleportAway : MonoBehaviour
{
}
