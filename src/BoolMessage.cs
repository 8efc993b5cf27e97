/*
 * Wraps a single bool as a message payload. Serialize writes it with a BinaryWriter into a
 * one-byte array, and Deserialize reads it back from the start of a byte array with a
 * BinaryReader.
 */
using System.IO;

sealed class BoolMessage : MessageBase
{
	public BoolMessage(bool value)
	{
		this.Value = value;
	}

	public BoolMessage(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(this.Value);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	/// <summary>
	/// Reads only the first byte and ignores any bytes after it. ReadBoolean throws
	/// EndOfStreamException on an empty array.
	/// </summary>
	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				this.Value = binaryReader.ReadBoolean();
			}
		}
	}

	public bool Value;
}
