/// <summary>
/// Holds a scale, an offset and a step count, plus an optional minimum level, maximum level and
/// limit that stay null unless set; the copy constructor copies all six fields from another
/// instance.
/// </summary>
internal sealed class DisplaySettings
{
    public float Scale;
    public float Offset;
    public int Steps;
    public int? MinLevel;
    public int? MaxLevel;
    public int? Limit;

    public DisplaySettings(float scale, float offset, int steps)
    {
        Scale = scale;
        Offset = offset;
        Steps = steps;
    }

    public DisplaySettings(DisplaySettings other)
    {
        Scale = other.Scale;
        Offset = other.Offset;
        MinLevel = other.MinLevel;
        Steps = other.Steps;
        MaxLevel = other.MaxLevel;
        Limit = other.Limit;
    }
}
