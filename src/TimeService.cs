/// <summary>
/// Exposes Unity's scene time; the setter discards the value.
/// </summary>
internal sealed class TimeService : InputFeed
{
    public float CurrentTime
    {
        get { return UnityEngine.Time.time; }
        set { }
    }
}
