/// <summary>
/// Pairs a byte payload with a sequence number; both fields are public and mutable.
/// </summary>
internal sealed class DataChunk {
    public uint Sequence;

    public byte[] Data;

    public DataChunk(uint a, byte[] b) {
        this.Sequence = a;
        this.Data = b;
    }
}
