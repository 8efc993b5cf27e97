/// <summary>
/// Takes the paused state of the game, set while the pause menu is open.
/// </summary>
internal interface FlagHandlerBase
{
	void SetPaused(bool paused);
}
