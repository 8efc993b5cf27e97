/*
 * Wraps a duration in seconds, set by its only constructor.
 */
using UnityEngine;

internal struct TimeValue
{
    public TimeValue(float hitStrength)
    {
        Seconds = hitStrength;
    }

    public float Seconds;
}
