/// <summary>
/// Holds a payload byte array together with its checksum bytes, a label, a revision number and a
/// flags bitmask. The constructor stores each argument through a private setter, so outside code
/// cannot change the values afterwards. The getters return the stored references, so the byte
/// arrays are the same array objects that were passed in.
/// </summary>
internal sealed class PackageRecord
{
	public PackageRecord(byte[] payload,byte[] checksum,string label,int revision,uint flags)
	{
		this.SetPayload(payload);
		this.SetChecksum(checksum);
		this.SetLabel(label);
		this.SetRevision(revision);
		this.SetFlags(flags);
	}
	public byte[] GetPayload()
	{
		return this.payload;
	}
	private void SetPayload(byte[] value)
	{
		this.payload=value;
	}
	public ColorTable GetDescriptor()
	{
		return this.descriptor;
	}
	private void SetDescriptor(ColorTable value)
	{
		this.descriptor=value;
	}
	public byte[] GetChecksum()
	{
		return this.checksum;
	}
	private void SetChecksum(byte[] value)
	{
		this.checksum=value;
	}
	public string GetLabel()
	{
		return this.label;
	}
	private void SetLabel(string value)
	{
		this.label=value;
	}
	public int GetRevision()
	{
		return this.revision;
	}
	private void SetRevision(int value)
	{
		this.revision=value;
	}
	public uint GetFlags()
	{
		return this.flags;
	}
	private void SetFlags(uint value)
	{
		this.flags=value;
	}
	private byte[] payload;
	private ColorTable descriptor;
	private byte[] checksum;
	private string label;
	private int revision;
	private uint flags;
}
