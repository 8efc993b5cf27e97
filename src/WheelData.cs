/*
 * Gives wheel collider data and stores a settable snapshot and travel.
 */
using Simulation;

interface WheelData
{
    WheelColliderData wheelColliderData { get; }

    WheelDataSnapshot wheelColliderDataThreadSafe { get; set; }

    float travel { get; set; }
}
