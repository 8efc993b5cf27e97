/// <summary>
/// Declares no members of its own, so its instances carry no data.
/// </summary>
internal sealed class EmptyState
{
}
