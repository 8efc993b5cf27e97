/// <summary>
/// A clan member's standing in the clan: invited, accepted into it, active, or banned.
/// </summary>
internal enum ItemState2
{
	Invited,
	Accepted,
	Active,
	Banned
}
