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

    public Vector3 GetPositiveMaxSpeeds()
    {
        return positiveMaxSpeeds;
    }

    public void SetPositiveMaxSpeeds(Vector3 maxSpeeds)
    {
        positiveMaxSpeeds = maxSpeeds;
    }

    public Vector3 GetNegativeMaxSpeeds()
    {
        return negativeMaxSpeeds;
    }

    public void SetNegativeMaxSpeeds(Vector3 maxSpeeds)
    {
        negativeMaxSpeeds = maxSpeeds;
    }

    public float GetOverspeed()
    {
        return overspeed;
    }

    public void SetOverspeed(float value)
    {
        overspeed = value;
    }

    // When the speed boost window last started, and whether the axis limits still wait for their
    // one-time scaling (a new state does).
    private float boostStartTime;
    private bool axisSpeedsPending = true;
    public void SetBoostStartTime(float time) { boostStartTime = time; }
    public float GetBoostStartTime() { return boostStartTime; }
    public bool AreAxisSpeedsPending() { return axisSpeedsPending; }
    public void SetAxisSpeedsPending(bool value) { axisSpeedsPending = value; }
}
