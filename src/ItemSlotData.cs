/*
 * Network message carrying one slot index plus an item's category and size. Serialize writes them
 * as a byte followed by two unsigned 32-bit ints, 9 bytes in all. Deserialize reads them back in
 * the same order, so the two methods must change together.
 */
using System;
using System.IO;

internal sealed class ItemSlotData : MessageBase

{

	public ItemSlotData()
	{
	}

	public ItemSlotData(byte[] serializedMessage) : base(serializedMessage)
	{
	}

	public override byte[] Serialize()

	{
	
		MemoryStream memoryStream = new MemoryStream();

		byte[] result;
	
		try
		{
		
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		
			try
			{
			
				// Convert.ToByte throws OverflowException for a slot index outside 0 to 255.
				binaryWriter.Write(Convert.ToByte(SlotIndex));

				binaryWriter.Write(Convert.ToUInt32((uint)Item.itemCategory));

				binaryWriter.Write(Convert.ToUInt32((uint)Item.itemSize));

				result = memoryStream.ToArray();
			}
			finally
			{
				binaryWriter.Dispose();
			}
		}
		finally
		{
			memoryStream.Dispose();
		}

		return result;
	}

	public override void Deserialize(byte[] serializedMessage)

	{

		MemoryStream memoryStream = new MemoryStream(serializedMessage);

		try
		{
			BinaryReader binaryReader = new BinaryReader(memoryStream);

			try
			{
				SlotIndex = Convert.ToInt32(binaryReader.ReadByte());

				// Sets the fields of the descriptor that Item currently refers to, which may be
				// one passed in through SetItem.
				Item.itemCategory = (ItemCategory)((int)binaryReader.ReadUInt32());

				Item.itemSize = (ItemSize)((int)binaryReader.ReadUInt32());
			}
			finally
			{
				binaryReader.Dispose();
			}
		}
		finally
		{
			memoryStream.Dispose();
		}
	}

	public void SetItem(int slotIndex, ItemDescriptor item)

	{

		SlotIndex = slotIndex;

		Item = item;
	}

	public int SlotIndex;

	/// <summary>
	/// The default is not null, so Deserialize has an object to fill.
	/// </summary>
	public ItemDescriptor Item = new DefaultItemDescriptor(ItemCategory.NotAFunctionalItem, ItemSize.NotAWeapon);
}
