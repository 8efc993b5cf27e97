/*
 * Declares no members, so it adds no behaviour beyond being a component type.
 */
using UnityEngine;
using Utility;

internal class MarkedObject : MonoBehaviour
{
}
