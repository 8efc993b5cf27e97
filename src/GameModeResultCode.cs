/// <summary>
/// The result of fetching a game room's settings; callers name success either way.
/// </summary>
internal enum GameModeResultCode
{
	Success,
	OK = Success,
}
