/*
 * Room description of name, privacy, game mode, ranked and spectatable flags. Values are set only
 * through private setters called from the constructor and read through public getters, so they do
 * not change afterwards.
 */
using System.Diagnostics;

internal sealed class RoomSettings
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string roomName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isPrivate;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameModeType gameMode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isRanked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isSpectatable;

	/// <summary>
	/// The last argument suppresses spectating, so the room is spectatable when it is false;
	/// isRanked stays false because its setter is never called here.
	/// </summary>
	public RoomSettings(string name, bool isPrivate, GameModeType gameModeType, bool supressSpectating)
	{
		// Arguments are stored as given, with no checks, so a null name comes back as null from
		// GetRoomName.
		this.SetRoomName(name);
		this.SetIsPrivate(isPrivate);
		this.SetGameMode(gameModeType);
		// Worked case: new RoomSettings("r", false, mode, true) gives false for GetIsSpectatable
		// and false for GetIsPrivate.
		this.SetIsSpectatable(!supressSpectating);
	}

	public string GetRoomName()
	{
		return this.roomName;
	}

	private void SetRoomName(string value)
	{
		this.roomName = value;
	}

	public bool GetIsPrivate()
	{
		return this.isPrivate;
	}

	private void SetIsPrivate(bool value)
	{
		this.isPrivate = value;
	}

	public GameModeType GetGameMode()
	{
		return this.gameMode;
	}

	private void SetGameMode(GameModeType value)
	{
		this.gameMode = value;
	}

	public bool GetIsRanked()
	{
		return this.isRanked;
	}

	private void SetIsRanked(bool value)
	{
		this.isRanked = value;
	}

	public bool GetIsSpectatable()
	{
		return this.isSpectatable;
	}

	private void SetIsSpectatable(bool value)
	{
		this.isSpectatable = value;
	}
}
