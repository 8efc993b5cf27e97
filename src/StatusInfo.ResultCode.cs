internal partial struct StatusInfo
{
	/// <summary>
	/// What a status message between a screen and its presenter tells.
	/// </summary>
	internal enum ResultCode
	{
		Low,
		Lowest,
		Mid,
		MidHigh,
		Medium,
		High,
		Highest,
		Refresh,
		SetSelection,
		SetOwner,
		SelectionMade,
		Restart,
		GameModeSelectEventMessage,
		DropDownAvailable,
		ChooseGameMode
	}
}
