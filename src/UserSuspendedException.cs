using System;

/// <summary>
/// The server refused the account because it is suspended; the message is the text shown to the
/// player.
/// </summary>
class UserSuspendedException : Exception
{
    public UserSuspendedException(string message)
        : base(message)
    { }
}
