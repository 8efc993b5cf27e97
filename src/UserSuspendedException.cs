using System;

/// <summary>
/// The sign-in server refused the account because it is suspended; the message is the one that the
/// player is shown.
/// </summary>
class UserSuspendedException : Exception
{
    public UserSuspendedException(string message)
        : base(message)
    { }
}
