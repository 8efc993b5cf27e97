/// <summary>
/// Takes the paused state of the game, set while the pause menu is open.
/// </summary>
internal interface FlagHandlerBase
{
	void SetPaused(bool paused);

	void __nc7854b9a1bf456aeeac340e1(bool paused) { SetPaused(paused); }
}
