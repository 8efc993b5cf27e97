/*
 * Per-axis maximum speeds for positive and negative directions plus a scalar maxSpeed, all
 * writable.
 */
using UnityEngine;

interface IMaxSpeedSettings
{
    Vector3 positiveAxisMaxSpeed { get; set; }
    Vector3 negativeAxisMaxSpeed { get; set; }
    float maxSpeed { get; set; }
}
