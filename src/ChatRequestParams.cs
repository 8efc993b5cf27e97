/// <summary>
/// Pairs a title and a description as plain string fields.
/// </summary>
struct ChatRequestParams
{
    public string Title;
    public string Description;
}
