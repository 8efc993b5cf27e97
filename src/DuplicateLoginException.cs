using System;

/// <summary>
/// Thrown when the account logs in elsewhere; its message starts with the code that the log
/// handler looks for to show the quit dialog.
/// </summary>
class DuplicateLoginException : Exception
{
    public DuplicateLoginException(string message)
        : base(CODE_ERROR + " - " + message)
    { }

    public static readonly string CODE_ERROR = CODEERROR.DUPLICATE_LOGIN.ToString();
}
