/// <summary>
/// Three read-only flags, enabled, visible and locked, fixed when the struct is built.
/// </summary>
internal struct ClanFlags
{
    public ClanFlags(bool isEnabled, bool isVisible, bool isLocked)
    {
        this.IsEnabled = isEnabled;
        this.IsVisible = isVisible;
        this.IsLocked = isLocked;
    }

    public readonly bool IsEnabled;

    public readonly bool IsVisible;

    public readonly bool IsLocked;
}
