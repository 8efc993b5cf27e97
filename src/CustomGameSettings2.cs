/// <summary>
/// Holds five custom game settings and packs them into an 11-byte message. Mode, tier and rank are
/// written as one byte each, and seed and checksum as four-byte unsigned integers. Deserialize
/// reads the values back in the same order, so the two methods must be changed together.
/// </summary>
internal sealed class CustomGameSettings2 : MessageBase
{
	private int mode;

	private uint seed;

	private uint checksum;

	private int tier;

	private int rank;

	public CustomGameSettings2(int mode, uint seed, uint checksum, int tier, int rank)
	{
		SetMode(mode);
		SetSeed(seed);
		SetChecksum(checksum);
		SetTier(tier);
		SetRank(rank);
	}

	public CustomGameSettings2(byte[] data)
		: base(data)
	{
	}

	public int GetMode()
	{
		return mode;
	}

	private void SetMode(int value)
	{
		mode = value;
	}

	public uint GetSeed()
	{
		return seed;
	}

	private void SetSeed(uint value)
	{
		seed = value;
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	private void SetChecksum(uint value)
	{
		checksum = value;
	}

	public int GetTier()
	{
		return tier;
	}

	private void SetTier(int value)
	{
		tier = value;
	}

	public int GetRank()
	{
		return rank;
	}

	private void SetRank(int value)
	{
		rank = value;
	}

	public override byte[] Serialize()
	{
		using System.IO.MemoryStream output = new System.IO.MemoryStream();
		using System.IO.BinaryWriter writer = new System.IO.BinaryWriter(output);
		// The int-to-byte casts keep only the low eight bits. For example, mode 300 is written as
		// 44 and reads back as 44.
		writer.Write((byte)GetMode());
		// BinaryWriter writes each uint as four little-endian bytes.
		writer.Write(GetSeed());
		writer.Write(GetChecksum());
		writer.Write((byte)GetTier());
		writer.Write((byte)GetRank());
		return output.ToArray();
	}

	public override void Deserialize(byte[] data)
	{
		using System.IO.MemoryStream input = new System.IO.MemoryStream(data);
		using System.IO.BinaryReader reader = new System.IO.BinaryReader(input);
		// Each byte read is widened to int, so mode, tier and rank always come back in 0 to 255.
		// Input shorter than 11 bytes throws EndOfStreamException.
		SetMode(reader.ReadByte());
		SetSeed(reader.ReadUInt32());
		SetChecksum(reader.ReadUInt32());
		SetTier(reader.ReadByte());
		SetRank(reader.ReadByte());
	}
}
