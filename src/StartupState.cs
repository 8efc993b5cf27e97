/// <summary>
/// Whether the hub's startup sequence runs for the first time in this run of the game.
/// </summary>
internal static class StartupState
{
	public static bool IsFirstLoad = true;
}
