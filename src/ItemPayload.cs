/// <summary>
/// The server's timestamp of an id remap that it sent.
/// </summary>
internal sealed class ItemPayload
{
    public uint timestamp;
}
