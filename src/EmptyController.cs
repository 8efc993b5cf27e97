/// <summary>
/// Class with no members; its instances carry no state or behavior.
/// </summary>
internal sealed class EmptyController
{
}
