/// <summary>
/// What a shield entity is: IsPickup tells a shield from a pickup, which
/// goes back to its own pool when it closes.
/// </summary>
internal interface SessionDataComponent
{
	bool IsPickup();
}
