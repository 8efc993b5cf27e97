/// <summary>
/// What a shield entity is: __n82b6c9299338a2c3e5bc6b70 tells a shield from a pickup, which
/// goes back to its own pool when it closes.
/// </summary>
internal interface SessionDataComponent
{
	bool __n82b6c9299338a2c3e5bc6b70();
}
