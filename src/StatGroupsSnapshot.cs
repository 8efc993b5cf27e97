/*
 * A message that carries groups of stat values and converts them to and from bytes. The layout is
 * a group-count byte, then for each group an id byte and an item-count byte, then for each item a
 * stat-id byte followed by its value. Deserialize reads the same layout back into new groups.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class StatGroupsSnapshot : MessageBase
{
	private List<ItemGroup> _groups;

	public StatGroupsSnapshot(List<ItemGroup> groups)
	{
		SetGroups(groups);
	}

	public StatGroupsSnapshot(byte[] data)
		: base(data)
	{
	}

	public List<ItemGroup> GetGroups()
	{
		return _groups;
	}

	private void SetGroups(List<ItemGroup> groups)
	{
		_groups = groups;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException above 255, so the group count, group
				// ids, item counts and stat ids must each fit in 0 to 255.
				binaryWriter.Write(Convert.ToByte(GetGroups().Count));
				for (int i = 0; i < GetGroups().Count; i++)
				{
					ItemGroup group = GetGroups()[i];
					binaryWriter.Write(Convert.ToByte(group.GroupId()));
					binaryWriter.Write(Convert.ToByte(group.Items().Count));
					for (int j = 0; j < group.Items().Count; j++)
					{
						InGameStatValue stat = group.Items()[j];
						binaryWriter.Write(Convert.ToByte(stat.GetStatId()));
						// Deserialize reads this value back with ReadUInt32, so the stream stays
						// aligned only if this write is four bytes.
						binaryWriter.Write(stat.GetValue());
					}
				}
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Replaces any earlier groups. Data that ends early makes BinaryReader throw
				// EndOfStreamException.
				SetGroups(new List<ItemGroup>());
				int num = Convert.ToInt32(binaryReader.ReadByte());
				for (int i = 0; i < num; i++)
				{
					// For example, bytes 01 02 01 05 followed by four value bytes give one group
					// with id 2, holding one stat with id 5 and that value.
					int entityId = Convert.ToInt32(binaryReader.ReadByte());
					int num2 = Convert.ToInt32(binaryReader.ReadByte());
					List<InGameStatValue> list = new List<InGameStatValue>();
					for (int j = 0; j < num2; j++)
					{
						InGameStatId statId = (InGameStatId)Convert.ToUInt32(binaryReader.ReadByte());
						uint statAmount = binaryReader.ReadUInt32();
						list.Add(new InGameStatValue(statId, statAmount));
					}
					GetGroups().Add(new ItemGroup(entityId, list));
				}
			}
		}
	}
}
