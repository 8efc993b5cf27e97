/*
 * Network message describing one weapon cube: index, item descriptor, level, targeting, compressed
 * position and direction, a list of grid segments and a charge value. Serialize groups consecutive
 * segments by machine id, so each id byte is written once per run, followed by the run length and
 * its segments. Deserialize reads the same layout back and stamps the id onto each segment. The
 * two methods must keep matching order and field widths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class WeaponCubeData : MessageBase
{
	public int Index;

	public ItemDescriptor Descriptor = new DefaultItemDescriptor(ItemCategory.NotAFunctionalItem, ItemSize.NotAWeapon);

	public Vector3 Position;

	public Vector3 Direction;

	public List<CubeSegment> Segments = new List<CubeSegment>();

	public int Level;

	public TargetType Targeting;

	/// <summary>
	/// Changed only through Configure, AddCharge and Deserialize; each AddCharge call adds 0.001.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float charge;

	public WeaponCubeData()
	{
	}

	public WeaponCubeData(byte[] data)
		: base(data)
	{
	}

	public float GetCharge()
	{
		return charge;
	}

	private void SetCharge(float value)
	{
		charge = value;
	}

	public void Configure(int index, Vector3 position, Vector3 direction, ItemDescriptor descriptor, List<CubeSegment> segments, float chargeValue, TargetType targeting, int level)
	{
		Index = index;
		Position = position;
		Direction = direction;
		Descriptor = descriptor;
		Level = level;
		// Configure keeps a reference to the caller's list rather than a copy.
		Segments = segments;
		SetCharge(chargeValue);
		Targeting = targeting;
	}

	public void AddCharge()
	{
		SetCharge(GetCharge() + 0.001f);
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Index, Level and Targeting are stored as single bytes, so only 0 to 255 survive
				// the round trip; position and direction go through CompressFloat and are read
				// back as Int16.
				binaryWriter.Write((byte)Index);
				binaryWriter.Write((short)Descriptor.itemCategory);
				binaryWriter.Write((short)Descriptor.itemSize);
				binaryWriter.Write((byte)Level);
				binaryWriter.Write((byte)Targeting);
				binaryWriter.Write(Compression.CompressFloat(Position.x, Compression.FloatPrecision.Position));
				binaryWriter.Write(Compression.CompressFloat(Position.y, Compression.FloatPrecision.Position));
				binaryWriter.Write(Compression.CompressFloat(Position.z, Compression.FloatPrecision.Position));
				binaryWriter.Write(Compression.CompressFloat(Direction.x, Compression.FloatPrecision.Direction));
				binaryWriter.Write(Compression.CompressFloat(Direction.y, Compression.FloatPrecision.Direction));
				binaryWriter.Write(Compression.CompressFloat(Direction.z, Compression.FloatPrecision.Direction));
				int currentGroup = 0;
				List<byte> groups = new List<byte>();
				List<int> groupStarts = new List<int>();
				for (int i = 0; i < Segments.Count; i++)
				{
					// A new run starts at the first segment or whenever the machine id changes.
					// The Count check is needed because currentGroup starts at 0, which would
					// otherwise keep a leading id-0 segment from opening a run. Example: ids
					// 3,3,5,3 give runs 3,5,3 starting at 0,2,3.
					if (groups.Count == 0 || currentGroup != Segments[i].machineId)
					{
						currentGroup = (byte)Segments[i].machineId;
						groups.Add((byte)currentGroup);
						groupStarts.Add(i);
					}
				}
				// This end marker turns each run's size into the difference of neighbouring
				// starts; the example above becomes 0,2,3,4, giving sizes 2,1,1.
				groupStarts.Add(Segments.Count);
				int segmentIndex = 0;
				// The run count and machine ids are written as bytes and run sizes as ushort, so
				// more than 255 runs, or ids above 255, wrap.
				binaryWriter.Write((byte)groups.Count);
				for (int j = 0; j < groups.Count; j++)
				{
					binaryWriter.Write(groups[j]);
					ushort groupSize = (ushort)(groupStarts[j + 1] - groupStarts[j]);
					binaryWriter.Write(groupSize);
					for (int k = 0; k < groupSize; k++)
					{
						CubeSegment segment = Segments[segmentIndex++];
						binaryWriter.Write(segment.gridPosition.x);
						binaryWriter.Write(segment.gridPosition.y);
						binaryWriter.Write(segment.gridPosition.z);
						// The value follows only for non-default segments, and Deserialize relies
						// on this flag to know whether to read it.
						binaryWriter.Write(segment.isDefault);
						if (!segment.isDefault)
						{
							binaryWriter.Write(segment.value);
						}
					}
				}
				binaryWriter.Write(GetCharge());
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	public override void Deserialize(byte[] data)
	{
		using (MemoryStream input = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				Index = binaryReader.ReadByte();
				Descriptor.itemCategory = (ItemCategory)binaryReader.ReadInt16();
				Descriptor.itemSize = (ItemSize)binaryReader.ReadInt16();
				Level = binaryReader.ReadByte();
				Targeting = (TargetType)binaryReader.ReadByte();
				Position.x = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Position);
				Position.y = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Position);
				Position.z = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Position);
				Direction.x = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Direction);
				Direction.y = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Direction);
				Direction.z = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Direction);
				byte groupCount = binaryReader.ReadByte();
				for (int i = 0; i < groupCount; i++)
				{
					// Each segment in a run gets the run's machine id, undoing the grouping done
					// by Serialize.
					int group = binaryReader.ReadByte();
					ushort groupSize = binaryReader.ReadUInt16();
					for (int j = 0; j < groupSize; j++)
					{
						CubeSegment item = new CubeSegment();
						item.machineId = group;
						item.gridPosition.x = binaryReader.ReadByte();
						item.gridPosition.y = binaryReader.ReadByte();
						item.gridPosition.z = binaryReader.ReadByte();
						item.isDefault = binaryReader.ReadBoolean();
						if (!item.isDefault)
						{
							item.value = binaryReader.ReadInt32();
						}
						// Segments are appended to the existing list, not replaced, so
						// deserializing into an instance that already holds segments keeps them.
						Segments.Add(item);
					}
				}
				SetCharge(binaryReader.ReadSingle());
			}
		}
	}
}
