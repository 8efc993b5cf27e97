using System;

/// <summary>
/// Thrown when the client is older than the latest version that the server knows; its message
/// starts with the code that the login screen recognises.
/// </summary>
class CheckGameVersionException : Exception
{
    public CheckGameVersionException(string message)
        : base(CODE_ERROR + " - " + message)
    { }

    public static string CODE_ERROR = CODEERROR.CHECK_GAME_EXCEPTION.ToString();
}
