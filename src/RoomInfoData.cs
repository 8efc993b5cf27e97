/// <summary>
/// A punishment that a moderator gives a player: the player's name, the entry of the log it goes
/// with, for how many minutes, and whether it lasts indefinitely.
/// </summary>
internal sealed class RoomInfoData
{
	public string aifs;

	public LogEntry aift;

	public int aifu;

	public bool aifv;
}
