/// <summary>
/// Plain holder of three strings and five flags; the empty constructor leaves all at default.
/// </summary>
internal sealed class ProfileSettings
{
    public string title;

    public ProfileSettings()
    {
    }

    public bool hasHeader;

    public bool hasFooter;

    public bool isVisible;

    public bool isLocked;

    public string subtitle;

    public bool isSelected;

    public string caption;
}
