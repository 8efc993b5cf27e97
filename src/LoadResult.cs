/// <summary>
/// Read-only record of a loaded player entry: id, name, queue status, a pending flag and a
/// FlagCountMessage payload. The constructor that takes only an id sets an empty name, no payload,
/// Ready status and not pending.
/// </summary>
internal sealed class LoadResult
{
    internal readonly int Id;
    internal readonly string Name;
    internal readonly PlayerQueueEntry.PlayerStatus Status;
    internal readonly bool IsPending;
    internal readonly FlagCountMessage Payload;

    internal LoadResult(int id)
    {
        Id = id;
        Name = string.Empty;
        Payload = null;
        Status = PlayerQueueEntry.PlayerStatus.Ready;
        IsPending = false;
    }

    internal LoadResult(int id, string name, PlayerQueueEntry.PlayerStatus status, bool isPending, FlagCountMessage payload)
    {
        Id = id;
        Name = name;
        Status = status;
        IsPending = isPending;
        Payload = payload;
    }
}
