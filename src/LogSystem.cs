/// <summary>
/// The part of the game that a log entry comes from.
/// </summary>
public enum LogSystem
{
	IO
}
