/// <summary>
/// The server's answer to a change of slot in a custom game session.
/// </summary>
public enum RoomResponse
{
	Success,
	Error,
	SessionNotFound,
	NotLeader,
	InvalidSlot,
	SlotOccupied
}
