/*
 * Exposes a read-only list of wheel collider data.
 */
using Simulation;
using Svelto.DataStructures;

interface IWheelColliderList
{
    FasterList<WheelColliderData> wheelColliders { get; }
}
