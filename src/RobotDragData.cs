/*
 * Holds inspector-set values for a drag start speed and a deceleration multiplier.
 */
using UnityEngine;

internal sealed class RobotDragData : MonoBehaviour
{
    public float dragStartSpeed = 20.0f;
    public float dragDecelerationMultiplier = 5.0f;
}
