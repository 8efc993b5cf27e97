using System;
using System.IO;

internal sealed class ItemSnapshot : MessageBase
{
	public int Level;

	public int Rank;

	public int Tier;

	public Byte3 Offset;

	public ItemCategory Category;

	public ItemSnapshot(byte[] data)
		: base(data)
	{
	}

	public ItemSnapshot(int level, int rank, int tier, Byte3 offset, ItemCategory category)
	{
		Level = level;
		Rank = rank;
		Tier = tier;
		Offset = offset;
		Category = category;
	}

	/// <summary>
	/// Level, rank and tier are written as single bytes, so values outside 0..255 wrap; the layout
	/// is three bytes, three offset bytes, then a four-byte category, ten bytes in all.
	/// </summary>
	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((byte)Level);
				binaryWriter.Write((byte)Rank);
				binaryWriter.Write((byte)Tier);
				binaryWriter.Write(Offset.x);
				binaryWriter.Write(Offset.y);
				binaryWriter.Write(Offset.z);
				binaryWriter.Write((int)Category);
				return memoryStream.ToArray();
			}
		}
	}

	/// <summary>
	/// Must read fields in the same order and widths as Serialize writes them.
	/// </summary>
	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				Level = binaryReader.ReadByte();
				Rank = binaryReader.ReadByte();
				Tier = binaryReader.ReadByte();
				byte x = binaryReader.ReadByte();
				byte y = binaryReader.ReadByte();
				byte z = binaryReader.ReadByte();
				Offset = new Byte3(x, y, z);
				Category = (ItemCategory)binaryReader.ReadInt32();
			}
		}
	}
}
