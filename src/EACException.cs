using System;

/// <summary>
/// An error of the anti-cheat: the client cannot go on. Its message starts with the code that the
/// log handlers and the login screen recognise, which makes them quit.
/// </summary>
class EACException : Exception
{
    public EACException(string message)
        : base(CODE_ERROR + " - " + message)
    { }

    public static string CODE_ERROR = CODEERROR.EAC_EXCEPTION.ToString();
}
