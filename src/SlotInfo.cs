/// <summary>
/// Immutable slot description with title, description, source, requirement and icon; the
/// constructor first resets the whole struct with "this = new SlotInfo()" and then assigns each
/// field.
/// </summary>
internal struct SlotInfo
{
    public readonly string Title;

    public readonly string Description;

    public readonly ItemSource Source;

    public readonly FlagCountMessage Requirement;

    public readonly ImageData Icon;

    public SlotInfo(string title, string description, ItemSource source, FlagCountMessage requirement, ImageData icon)
    {
        this = new SlotInfo();
        this.Title = title;
        this.Description = description;
        this.Source = source;
        this.Requirement = requirement;
        this.Icon = icon;
    }
}
