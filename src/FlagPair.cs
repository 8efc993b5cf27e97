/// <summary>
/// Two independent booleans in a struct, so assignment copies both values.
/// </summary>
struct FlagPair
{
    public bool IsActive;
    public bool IsVisible;
}
