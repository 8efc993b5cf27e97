/// <summary>
/// The names under which the client saves its local data.
/// </summary>
internal static class SaveFileNames
{
    public const string ChatPreferences = "ChatPreferences";
}
