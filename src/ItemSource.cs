/// <summary>
/// A player's role in the community, as the server numbers it; the client names none of its
/// values.
/// </summary>
internal enum ItemSource
{
}
