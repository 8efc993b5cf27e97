/// <summary>
/// Wraps a chat error message as a resource entry that always reports itself disabled and invalid,
/// and renders as the error colour tag followed by its display name.
/// </summary>
internal sealed class ErrorChatMessage : ResourceEntry
{
    public ErrorChatMessage(string message)
        : base(message, null)
    {
    }

    public override bool IsEnabled()
    {
        return false;
    }

    public override bool IsValid()
    {
        return false;
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The colour tag is appended before the name, so the returned text starts with the tag.
        builder.Append(ChatColours.GetColourTag(ChatColours.ColourCode.Error));
        builder.Append(GetDisplayName());

        return builder.ToString();
    }
}
