using UnityEngine;

namespace Simulation.Hardware.Movement.Hovers
{
    /// <summary>
    /// Implementor on a hover blade: the point it pushes from and its height in the machine, its
    /// ground as the hover engine measures it each step, the machine's rigidbody and the parts that
    /// its effects turn (the prefab's thruster, pivot and blade).
    /// </summary>
    internal sealed class HoverBladeImplementor : MonoBehaviour, IHoverInfoComponent, IHoverGFXComponent, MovementData2, EngineComponent2
    {
        public Transform thrust, pivot, blade;

        public Transform forcePointTransform { get { return transform; } }
        public float distanceToGround { get; set; }
        public float validGroundScalar { get; set; }
        float? _initialYPos;
        public float initialYPos { get { return (_initialYPos ?? (_initialYPos = rb.transform.InverseTransformPoint(transform.position).y)).Value; } }
        public Vector3 lastPos { get; set; }
        public RaycastHit raycastHit { get; set; }

        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        public int level { get; set; } = 1;

        public Transform thrustTransform { get { return thrust; } }
        public Vector3 currentLookAtOffset { get; set; }
        public Transform orientation { get { return pivot; } }
        public Vector3 previousThrustPost { get; set; }
        public float minSpinVel { get; set; } = 360f;
        public float spinSpeedMult { get; set; } = 1f;
        public Vector3 spinAxisV { get; set; } = Vector3.up;
        public Transform spinBlade { get { return blade; } }
        public float currentSpinRotation { get; set; }
    }
}
