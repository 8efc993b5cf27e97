using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    /// <summary>
    /// A thruster part. direction is set on the prefab; MachineSideInitialiser gives it the faces
    /// that it pushes along: one face, or the faces for forward, sideways and up input.
    /// </summary>
    class ThrusterComponentImplementor : MonoBehaviour
    {
        public Vector3 direction;

        public CubeFace forwardFacing { get; private set; }

        public CubeFace strafeFacing { get; private set; }

        public CubeFace verticalFacing { get; private set; }

        public void SetFacingDirection(CubeFace facing)
        {
            SetFacingDirection(facing, facing, facing);
        }

        public void SetFacingDirection(CubeFace forward, CubeFace strafe, CubeFace vertical)
        {
            forwardFacing = forward;
            strafeFacing = strafe;
            verticalFacing = vertical;
        }
    }
}
