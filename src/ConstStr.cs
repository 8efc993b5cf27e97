/// <summary>
/// The string table keys of the login screen's states; each key is its own name.
/// </summary>
internal static class ConstStr
{
    public const string LOGGING_IN = nameof(LOGGING_IN);
    public const string LOGGED_IN = nameof(LOGGED_IN);
    public const string DATA_QUALITY = nameof(DATA_QUALITY);
    public const string CHECK_GAME_VERSION = nameof(CHECK_GAME_VERSION);
    public const string CHECK_MAINTENANCE = nameof(CHECK_MAINTENANCE);
    public const string WAIT_CONFIG_UPDATE = nameof(WAIT_CONFIG_UPDATE);
    public const string LOGGING_SET_PLAYER_META_DATA = nameof(LOGGING_SET_PLAYER_META_DATA);
}
