/// <summary>
/// Holds one unsigned sequence number, set at construction and changeable through SetSequence; the
/// debugger hides the field.
/// </summary>
internal sealed class ConnectionId
{
    public ConnectionId(uint sequence)
    {
        this.SetSequence(sequence);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private uint sequence;

    public uint GetSequence()
    {
        return this.sequence;
    }

    public void SetSequence(uint guid)
    {
        this.sequence = guid;
    }
}
