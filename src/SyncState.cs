/*
 * Message carrying Mode, IsEnabled and Version as 9 bytes of BinaryWriter output: a 4-byte int, a
 * 1-byte bool and a 4-byte int. Deserialize must read the fields in exactly the order Serialize
 * writes them, so adding a field means changing both methods. Input shorter than 9 bytes makes the
 * reader throw.
 */
using System.IO;

internal sealed class SyncState : MessageBase
{
	public int Mode;

	public bool IsEnabled;

	public int Version;

	public SyncState()
	{
	}

	public SyncState(byte[] serializedData) : base(serializedData)
	{
	}

	public void SetState(int mode, bool isEnabled, int version)
	{
		this.Mode = mode;
		this.IsEnabled = isEnabled;
		this.Version = version;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(this.Mode);
				binaryWriter.Write(this.IsEnabled);
				binaryWriter.Write(this.Version);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] serializedData)
	{
		using (MemoryStream memoryStream = new MemoryStream(serializedData))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				this.Mode = binaryReader.ReadInt32();
				this.IsEnabled = binaryReader.ReadBoolean();
				this.Version = binaryReader.ReadInt32();
			}
		}
	}
}
