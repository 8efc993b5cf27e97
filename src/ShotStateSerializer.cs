/*
 * Converts DisplaySettings to and from bytes. Deserialize reads Steps and MinLevel as 32-bit ints,
 * then Scale and Offset as 32-bit floats, in the order Serialize writes them.
 */
using System.IO;

internal sealed class ShotStateSerializer : MessageBase
{
	public ShotStateSerializer(DisplaySettings state)
	{
		this.state = state;
	}

	public ShotStateSerializer(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(this.state.Steps);
				// MinLevel.Value throws InvalidOperationException when MinLevel has no value.
				binaryWriter.Write(this.state.MinLevel.Value);
				binaryWriter.Write(this.state.Scale);
				binaryWriter.Write(this.state.Offset);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				int steps = binaryReader.ReadInt32();
				int minLevel = binaryReader.ReadInt32();
				float scale = binaryReader.ReadSingle();
				float offset = binaryReader.ReadSingle();
				// The constructor takes scale, offset and steps, which differs from the read
				// order, and MinLevel is set afterwards.
				this.state = new DisplaySettings(scale, offset, steps);
				this.state.MinLevel = new int?(minLevel);
			}
		}
	}

	public DisplaySettings state;
}
