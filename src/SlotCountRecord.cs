/*
 * A message carrying a slot index and a count, serialized as five bytes: one byte for the slot,
 * then the count as a little-endian uint.
 */
using System;
using System.IO;

internal sealed class SlotCountRecord : MessageBase
{
	private int slotIndex;

	private uint count;

	public SlotCountRecord(int slot, uint amount)
	{
		SetSlotIndex(slot);
		SetCount(amount);
	}

	public SlotCountRecord(byte[] data)
		: base(data)
	{
	}

	public int GetSlotIndex()
	{
		return slotIndex;
	}

	private void SetSlotIndex(int value)
	{
		slotIndex = value;
	}

	public uint GetCount()
	{
		return count;
	}

	private void SetCount(uint value)
	{
		count = value;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException for a slot outside 0–255, such as 300 or
				// -1.
				binaryWriter.Write(Convert.ToByte(GetSlotIndex()));
				binaryWriter.Write(GetCount());
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream input = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				SetSlotIndex(Convert.ToInt32(binaryReader.ReadByte()));
				// Example: the bytes 03 0A 00 00 00 give slot 3 and count 10.
				SetCount(binaryReader.ReadUInt32());
			}
		}
	}
}
