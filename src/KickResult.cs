/// <summary>
/// Enumerates five session kick outcomes, numbered 0 to 4.
/// </summary>
enum KickResult
{
    SessionNoLongerExists = 0,
    KickTargetIsNotInsession = 1,
    UserIsNotSessionLeader = 2,
    UserRemovedFromSession = 3,
    ErrorKickingFromSession = 4,
}
