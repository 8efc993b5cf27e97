/// <summary>
/// Reports Unity's scene time, Time.time, as the feed's time.
/// </summary>
internal sealed class TimeService : InputFeed
{
    public float GetTime()
    {
        return UnityEngine.Time.time;
    }

    public void SetTime(float value)
    {
    }
}
