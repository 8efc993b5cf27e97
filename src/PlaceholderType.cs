/// <summary>
/// Signal that disables the buttons that listen for it.
/// </summary>
internal sealed class PlaceholderType
{
}
