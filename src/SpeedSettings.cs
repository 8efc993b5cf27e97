/// <summary>
/// Mutable set of size and flag fields. The six-argument constructor sets every field except
/// IsLocked, which stays false; the empty constructor leaves all fields at their defaults.
/// </summary>
internal sealed class SpeedSettings
{
    public float Width;
    public float Height;
    public bool IsActive;
    public bool IsVisible;
    public bool IsLocked;
    public bool IsReversed;
    public bool IsBoosted;

    public SpeedSettings(float width, float height, bool isActive, bool isVisible, bool isBoosted, bool isReversed)
    {
        Width = width;
        Height = height;
        IsActive = isActive;
        IsVisible = isVisible;
        IsBoosted = isBoosted;
        IsReversed = isReversed;
    }

    public SpeedSettings()
    {
    }
}
