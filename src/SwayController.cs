/*
 * Produces a sine sway that Tick advances and that the ComputeOffset methods and
 * GetSwayForDistance apply. The sway shifts a distance, which is then clamped to the amplitude
 * range and mapped through a sharp inverse-square curve, and only the y value is scaled by the
 * result.
 */
using UnityEngine;

/// <summary>
/// Simple throbber/oscillation utility
/// </summary>
internal sealed class SwayController : Svelto.Ticker.Legacy.ITickable
{
	public SwayController()
    {}

    public void SetRange(float oscillationAmplitude)
    {
        _oscillationAmplitude = oscillationAmplitude;

    }

    public float GetRange()
    {
        return _oscillationAmplitude;
    }


    public Vector3 ComputeOffset(Vector3 vector, float distance)
    {
        // With the default amplitude 1000 and a sway of 10, a distance of 995 clamps to 1000.
        var oscillationDisturbance = 
            InterpolationMath.Evaluate(Mathf.Clamp(distance + _outputOscillation, 0, _oscillationAmplitude), _oscillationAmplitude, InterpollationCurve.SharpInverseSquare);

        float currentY = vector.y * oscillationDisturbance;
        // x and z pass through unchanged; only y is replaced by its scaled value.
        var vec = vector - new Vector3(0, vector.y, 0) + Vector3.up * currentY;
        return vec;
    }
    
    public Vector3 ComputeOffset(Vector3 vector, float distance, float amplitudeMultipler)
    {
        // The multiplier scales the clamp range, so 0.5 on the default amplitude gives 500.
        var ampl = _oscillationAmplitude * amplitudeMultipler;
        var oscillationDisturbance =
            InterpolationMath.Evaluate(Mathf.Clamp(distance + _outputOscillation, 0, ampl), ampl, InterpollationCurve.SharpInverseSquare);

        float currentY = vector.y * oscillationDisturbance;
        var vec = vector - new Vector3(0, vector.y, 0) + Vector3.up * currentY;
        return vec;
    }

    public float ComputeOffset(float vector, float distance)
    {
        var oscillationDisturbance =
            InterpolationMath.Evaluate(Mathf.Clamp(distance + _outputOscillation, 0, _oscillationAmplitude), _oscillationAmplitude, InterpollationCurve.SharpInverseSquare);

        float currentY = vector * oscillationDisturbance;
        return currentY;
    }

    /// <summary>
    /// Tick the effect
    /// </summary>
    /// <param name="dt">Delta Seconds</param>
    public void Tick(float dt)
    {
        // At 50 degrees per second the sway repeats every 7.2 s and stays between -10 and 10;
        // after 1.8 s it reaches its peak of 10.
        _ticker += dt * 50.0f;
        _outputOscillation = 10 * Mathf.Sin(Mathf.Deg2Rad * _ticker);
    }

    public float GetSwayForDistance(float distance)
    {
        // Unlike ComputeOffset, the distance is clamped without the sway added, and the curve
        // value is inverted before it scales the sway.
        var oscillationDisturbance =
            1 - InterpolationMath.Evaluate(Mathf.Clamp(distance, 0, _oscillationAmplitude), _oscillationAmplitude, InterpollationCurve.SharpInverseSquare);

        return _outputOscillation * oscillationDisturbance;
    }

    private float _outputOscillation;
    private float _ticker;
    private float _oscillationAmplitude = 1000;
}
