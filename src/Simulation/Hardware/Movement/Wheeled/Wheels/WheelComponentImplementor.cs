using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Wheels
{
    /// <summary>
    /// A wheel part: MachineSideInitialiser gives it its grid cell and then its sides, front or
    /// rear and left or right, from where it sits against the other wheels.
    /// </summary>
    class WheelComponentImplementor : MonoBehaviour
    {
        public Byte3 gridPosition;

        public WheelSide wheelSide { get; private set; }

        public LateralSide lateralSide { get; private set; }

        public void InitialiseMachineSide(WheelSide side)
        {
            wheelSide = side;
        }

        public void InitialiseMachineSide(LateralSide side)
        {
            lateralSide = side;
        }
    }
}
