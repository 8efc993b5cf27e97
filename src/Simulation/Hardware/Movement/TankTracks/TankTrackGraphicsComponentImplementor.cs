using UnityEngine;

namespace Simulation.Hardware.Movement.TankTracks
{
    /// <summary>
    /// The look of a tank track: the wheel scroll scale is +1 or -1, so tracks on opposite sides
    /// scroll in mirror.
    /// </summary>
    class TankTrackGraphicsComponentImplementor : MonoBehaviour, IWheelSettings
    {
        public float wheelScrollScale { get; private set; }

        public void SetWheelScrollScale(float scale)
        {
            wheelScrollScale = scale;
        }
    }
}
