/// <summary>
/// Returns seconds since the last Mark; the mark is static, so all instances share it, and before
/// any Mark it counts from DateTime.MinValue.
/// </summary>
class ElapsedTimer
{
    static System.DateTime s_timeOfLastTick_MILLISECONDS = System.DateTime.MinValue;

    public float GetElapsedSeconds()
    {
        System.DateTime now = System.DateTime.UtcNow;
        return (float)(now - s_timeOfLastTick_MILLISECONDS).TotalSeconds;
    }
    public void Mark()
    {
        s_timeOfLastTick_MILLISECONDS = System.DateTime.UtcNow;
    }
}
