using System;

/// <summary>
/// The account is suspended: the sign-in server answered with return code 11.
/// </summary>
class UserSuspendedException : Exception
{
    public UserSuspendedException(string message)
        : base(message)
    { }
}
