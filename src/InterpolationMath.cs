/*
 * Turns a value's distance within a range into a 0 to 1 weight along a chosen curve, using a
 * bit-level approximate square root for the sharper curves.
 */
using System.Runtime.InteropServices;
using UnityEngine;

internal sealed class InterpolationMath
{
    public InterpolationMath()
    {
    }

    /// <summary>
    /// t is |value/range| clamped to 0..1, and a zero range counts as 1. Example: value 5 and range
    /// 10 give t 0.5, so InverseLinear gives 0.5, InverseSine 0.5, InverseSquare 0.75 and Square
    /// 0.25. Unknown curves give 0.
    /// </summary>
    public static float Evaluate(float value, float range, InterpollationCurve curve)
    {
        if (range == 0f)
        {
            range = 1f;
        }

        float t = Mathf.Clamp01(Mathf.Abs(value / range));

        switch (curve)
        {
            case InterpollationCurve.InverseLinear:
                return 1f - t;
            case InterpollationCurve.InverseSine:
                return (Mathf.Cos(t * Mathf.PI) + 1f) * 0.5f;
            case InterpollationCurve.InverseSquare:
                return 1f - t * t;
            case InterpollationCurve.SharpInverseSquare:
                return FastSqrt(1f - t * t);
            case InterpollationCurve.Linear:
                return t;
            case InterpollationCurve.Square:
                return t * t;
            case InterpollationCurve.FastIncrease:
                return FastSqrt(1f - (t - 1f) * (t - 1f));
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Approximate square root taken from the IEEE 754 bits: subtracting one exponent step,
    /// halving, then adding a fixed offset halves the exponent. Example: 4 gives exactly 2. Zero
    /// returns early because the bit steps would not give zero.
    /// </summary>
    static float FastSqrt(float value)
    {
        if (value == 0f)
        {
            return 0f;
        }

        FloatBits bits;
        bits.intBits = 0;
        bits.floatValue = value;
        bits.intBits -= 1 << 23;
        bits.intBits >>= 1;
        bits.intBits += 1 << 29;

        return bits.floatValue;
    }

    /// <summary>
    /// Puts a float and an int at the same offset, so the float's bits can be changed as an
    /// integer.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    struct FloatBits
    {
        [FieldOffset(0)]
        public float floatValue;
        [FieldOffset(0)]
        public int intBits;
    }
}
