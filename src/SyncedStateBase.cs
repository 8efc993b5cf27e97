using UnityEngine;

/// <summary>
/// The speed limits of a vehicle that are kept in step with the server: the top speed along each
/// local axis forwards (x right, y up, z forward) and backwards, and how far over the limit it
/// went on the last tick.
/// </summary>
internal abstract class SyncedStateBase
{
    private Vector3 positiveMaxSpeeds;
    private Vector3 negativeMaxSpeeds;
    private float overspeed;

    public Vector3 __nceafc605d1acab0e2c8a540d()
    {
        return positiveMaxSpeeds;
    }

    public void __n4f417036e4959d16c812dac4(Vector3 maxSpeeds)
    {
        positiveMaxSpeeds = maxSpeeds;
    }

    public Vector3 __n8bb2f780568beaf6035c9ec8()
    {
        return negativeMaxSpeeds;
    }

    public void __nfa5bdd7e45ee91f739bba1f5(Vector3 maxSpeeds)
    {
        negativeMaxSpeeds = maxSpeeds;
    }

    public float __n598706dff6220f8da7904f61()
    {
        return overspeed;
    }

    public void __nfb4f28ec921c39e1b7835644(float value)
    {
        overspeed = value;
    }

    // When the speed boost window last started, and whether the axis limits still wait for their
    // one-time scaling (a new state does).
    private float boostStartTime;
    private bool axisSpeedsPending = true;
    public void __n9664973879bfc0253fb6a6c8(float time) { boostStartTime = time; }
    public float __n152272e66c8a9559e712418a() { return boostStartTime; }
    public bool __nb323e2cf0eacf9d2a28aa875() { return axisSpeedsPending; }
    public void __n767a07c4a22384ccdf72efe0(bool value) { axisSpeedsPending = value; }
}
