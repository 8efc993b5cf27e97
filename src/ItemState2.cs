/// <summary>
/// A clan member's standing in the clan: invited, accepted into it, or active.
/// </summary>
internal enum ItemState2
{
	Invited,
	Accepted,
	Active
}
