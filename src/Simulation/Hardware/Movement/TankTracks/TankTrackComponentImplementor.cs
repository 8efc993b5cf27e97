using UnityEngine;

namespace Simulation.Hardware.Movement.TankTracks
{
    /// <summary>
    /// A tank track part. distanceToCentreLine is set on the prefab: how far along its up axis the
    /// track meets the machine's centre line. MachineSideInitialiser gives it its side.
    /// </summary>
    class TankTrackComponentImplementor : MonoBehaviour, IMachineSideHolder
    {
        public float distanceToCentreLine;

        public MachineSide machineSide { get; set; }

        public void InitialiseMachineSide(MachineSide side)
        {
            machineSide = side;
        }
    }
}
