using System;

/// <summary>
/// The anti-cheat server's answer that the account is suspended; its message is the text shown to
/// the user.
/// </summary>
class UserSuspendedException : Exception
{
    public UserSuspendedException(string message)
        : base(message)
    { }
}
