/// <summary>
/// Why the game server disconnected the client; the text of each is looked up by its name. A
/// custom string code carries its own text.
/// </summary>
internal enum ErrorCode
{
	STR_ERR_CUSTOM_STRING,
}
