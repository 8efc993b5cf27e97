/// <summary>
/// Holds three read-only flags for whether a room allows joining, spectating and rejoining.
/// </summary>
internal struct RoomAccess
{
	public readonly bool AllowJoin;

	public readonly bool AllowSpectate;

	public readonly bool AllowRejoin;

	public RoomAccess(bool a, bool b, bool c)
	{
		AllowJoin = a;
		AllowSpectate = b;
		AllowRejoin = c;
	}
}
