using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Wheels
{
    /// <summary>
    /// A wheel part: MachineSideInitialiser gives it its grid cell and then its sides, front or
    /// rear and left or right, from where it sits against the other wheels.
    /// </summary>
    class WheelComponentImplementor : MonoBehaviour, ISideProvider, IGridCell
    {
        public Byte3 gridPosition { get; set; }

        public WheelSide wheelSide { get; private set; }

        public LateralSide lateralSide { get; private set; }

        public WheelSide zSide { get { return wheelSide; } }

        public LateralSide xSide { get { return lateralSide; } }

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
