/// <summary>
/// A party member's change of status: ResultCode is the status before, Status the one after. A
/// member who was invited and is now ready has accepted the invitation.
/// </summary>
internal struct InviteResult
{
    public PlayerQueueEntry.PlayerStatus ResultCode;
    public PlayerQueueEntry.PlayerStatus Status;
}
