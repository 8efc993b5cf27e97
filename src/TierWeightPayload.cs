/*
 * Holds a tier and a weight as five bytes: Tier as one byte, then Weight as a four-byte float,
 * read back in that order. Tiers outside 0 to 255 wrap; 300 is written as 44.
 */
using System.IO;

internal sealed class TierWeightPayload : MessageBase
{
	public int Tier;

	public float Weight;

	public TierWeightPayload(int a, float b)
	{
		Tier = a;
		Weight = b;
	}

	public TierWeightPayload(byte[] a)
		: base(a)
	{
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((byte)Tier);
				binaryWriter.Write(Weight);
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] a)
	{
		using (MemoryStream input = new MemoryStream(a))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				// Input shorter than five bytes makes a read throw EndOfStreamException.
				Tier = binaryReader.ReadByte();
				Weight = binaryReader.ReadSingle();
			}
		}
	}
}
