using System;

/// <summary>
/// The servers refused the sign-in because the account is suspended; the message is the one the
/// player is shown.
/// </summary>
internal sealed class UserSuspendedException : Exception
{
    public UserSuspendedException(string message)
        : base(message)
    { }
}
