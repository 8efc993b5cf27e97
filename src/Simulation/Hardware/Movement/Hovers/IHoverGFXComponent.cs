/*
 * Hover visual state: read-only setup such as the thrust and orientation transforms, spin blade
 * and spin tuning values, plus settable fields for the look-at offset, previous thrust position
 * and current spin rotation.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Hovers
{
    public interface IHoverGFXComponent
    {
        Transform thrustTransform { get; }
        Vector3 currentLookAtOffset { get; set; }
        Transform orientation { get; }
        Vector3 previousThrustPost { get; set; }
        float minSpinVel { get; }
        float spinSpeedMult { get; }
        Vector3 spinAxisV { get; }
        Transform spinBlade { get; }
        float currentSpinRotation { get; set; }
    }
}
