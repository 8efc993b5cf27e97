/*
 * Exposes eye lid transforms, axis vectors and rotation amounts as arrays, plus the eyeball
 * transform.
 */
using UnityEngine;

namespace Simulation.Hardware.Cosmetic.Eye
{
    public interface IEyeComponent
    {
        Transform[] lids { get; }
        Vector3[] axis { get; }
        float[] rotateAmounts { get; }
        Transform eyeBall { get; }
    }
}
