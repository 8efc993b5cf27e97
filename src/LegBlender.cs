/*
 * Blends leg movement tuning between a light and a heavy preset by the leg's current mass. Every
 * getter runs one blend. The force getters then multiply by that mass, so their preset values act
 * as force per unit mass. Jump height is multiplied by a jump scale that starts at 1. Mass is read
 * from the leg data on each call, so results follow live mass changes.
 */
using Simulation;

using UnityEngine;

sealed class LegBlender
{
    private CubeFaceTracker _legData;

    private LegMovementData _lightMovement;

    private LegMovementData _heavyMovement;

    private float _lightMass;

    private float _heavyMass;

    private float _jumpScale;

    public LegBlender(CubeLeg leg)
    {
        _legData = leg.legData;
        _lightMovement = leg.lightLegMovement;
        _heavyMovement = leg.heavyLegMovement;
        _lightMass = leg.lightLegMass;
        _heavyMass = leg.heavyLegMass;
        SetJumpScale(1f);
    }

    /// <summary>
    /// t is where the mass falls between the light and heavy masses, clamped to 0..1, and 0 when
    /// the two are equal. Example: light 10, heavy 30 and mass 15 give t 0.25, so the result is
    /// 0.75 of the light value plus 0.25 of the heavy value.
    /// </summary>
    private float Blend(float light, float heavy)
    {
        float t =
            UnityEngine.Mathf.InverseLerp(_lightMass, _heavyMass, _legData.mass);
        return (1f - t) * light + t * heavy;
    }

    /// <summary>
    /// Moves only the light anchor for later blends; any mass at or below it returns pure light
    /// values.
    /// </summary>
    public void SetLightMass(float mass)
    {
        _lightMass = mass;
    }

    public float GetHeavyMass()
    {
        return _heavyMass;
    }

    public float GetJumpScale()
    {
        return _jumpScale;
    }

    public void SetJumpScale(float scale)
    {
        _jumpScale = scale;
    }

    public float GetIdealHeight()
    {
        return Blend(_lightMovement.idealHeight, _heavyMovement.idealHeight);
    }

    public float GetIdealCrouchingHeight()
    {
        return Blend(_lightMovement.idealCrouchingHeight,
            _heavyMovement.idealCrouchingHeight);
    }

    public float GetIdealHeightRange()
    {
        return Blend(_lightMovement.idealHeightRange, _heavyMovement.idealHeightRange);
    }

    /// <summary>
    /// The scale applies after blending, so a scale of 0.5 halves the blended jump height.
    /// </summary>
    public float GetJumpHeight()
    {
        return Blend(_lightMovement.jumpHeight, _heavyMovement.jumpHeight) * GetJumpScale();
    }

    /// <summary>
    /// Example: mass 15 and a blended value of 2 per unit mass give 30.
    /// </summary>
    public float GetMaxUpwardsForce()
    {
        return _legData.mass * Blend(_lightMovement.maxUpwardsForce,
                   _heavyMovement.maxUpwardsForce);
    }

    public float GetMaxLateralForce()
    {
        return _legData.mass * Blend(_lightMovement.maxLateralForce,
                   _heavyMovement.maxLateralForce);
    }

    public float GetMaxTurningForce()
    {
        return _legData.mass * Blend(_lightMovement.maxTurningForce,
                   _heavyMovement.maxTurningForce);
    }

    public float GetMaxDampingForce()
    {
        return _legData.mass * Blend(_lightMovement.maxDampingForce,
                   _heavyMovement.maxDampingForce);
    }

    public float GetMaxStoppedForce()
    {
        return _legData.mass * Blend(_lightMovement.maxStoppedForce,
                   _heavyMovement.maxStoppedForce);
    }

    public float GetMaxNewStoppedForce()
    {
        return _legData.mass * Blend(_lightMovement.maxNewStoppedForce,
                   _heavyMovement.maxNewStoppedForce);
    }

    public float GetUpwardsDampingForce()
    {
        return _legData.mass * Blend(_lightMovement.upwardsDampingForce,
                   _heavyMovement.upwardsDampingForce);
    }

    public float GetLateralDampForce()
    {
        return _legData.mass * Blend(_lightMovement.lateralDampForce,
                   _heavyMovement.lateralDampForce);
    }

    public float GetSwaggerForce()
    {
        return _legData.mass * Blend(_lightMovement.swaggerForce, _heavyMovement.swaggerForce);
    }
}
