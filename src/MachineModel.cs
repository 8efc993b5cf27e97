/*
 * Keeps a machine's cubes in an ItemIndex and converts them to and from a binary layout. The
 * layout is a 32-bit count, then per cube a 32-bit key, three position bytes, and one byte with
 * the orientation in its low seven bits and the locked flag in the top bit. The byte-array
 * constructor reads the layout that ToStream and ToByteArray write. A separate state layout
 * carries per-cube levels addressed by position: ToStateBytes writes it and ApplyCubeStates
 * applies it to an existing model. Cubes the index refuses are counted and reported in one logged
 * error instead of stopping the load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Utility;

[Serializable]
internal sealed class MachineModel
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ItemIndex _cubes;

	public MachineModel()
	{
		SetCubes(new ItemIndex());
	}

	/// <summary>
	/// Adds one new CubeOrientationData, built from each source cube, in index order. Any entry
	/// that TryAdd rejects is counted, and one error is logged after the loop.
	/// </summary>
	public MachineModel(MachineModel other)
	{
		SetCubes(new ItemIndex());
		int failed = 0;
		for (int i = 0; i < other.GetCubes().GetCount(); i++)
		{
			if (!GetCubes().TryAdd(new CubeOrientationData(other.GetCubes()[i])))
			{
				failed++;
			}
		}
		if (failed > 0)
		{
			Utility.Console.LogError(StringLookup.Lookup(1458765516) + failed + StringLookup.Lookup(1458765324));
		}
	}

	public MachineModel(byte[] data)
	{
		int num = 0;
		SetCubes(new ItemIndex());
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				int num2 = binaryReader.ReadInt32();
				for (int i = 0; i < num2; i++)
				{
					CubeOrientationData cube = new CubeOrientationData();
					cube.Key = binaryReader.ReadUInt32();
					cube.Position = new Byte3(0, 0, 0);
					cube.Position.x = binaryReader.ReadByte();
					cube.Position.y = binaryReader.ReadByte();
					cube.Position.z = binaryReader.ReadByte();
					// Splits the last byte of each record: bits 0 to 6 are the orientation and bit
					// 128 is the locked flag. For example, 0x85 gives orientation 5 and locked
					// true.
					byte b = binaryReader.ReadByte();
					cube.Orientation = (byte)(b & 127);
					cube.IsLocked = ((b & 128) != 0);
					if (!GetCubes().TryAdd(cube))
					{
						num++;
					}
				}
			}
		}
		if (num > 0)
		{
			Utility.Console.LogError(StringLookup.Lookup(1458765516) + num + StringLookup.Lookup(1458765324));
		}
	}

	/// <summary>
	/// Callers use the index both by position (ContainsKey and the position indexer) and by ordinal
	/// from 0 to GetCount() - 1.
	/// </summary>
	internal ItemIndex GetCubes()
	{
		return _cubes;
	}

	private void SetCubes(ItemIndex cubes)
	{
		_cubes = cubes;
	}

	public MemoryStream ToStream()
	{
		return ToStream(false);
	}

	/// <summary>
	/// The locked bit is set only when sendGlow is true; otherwise every cube reads back as
	/// unlocked. The returned stream is left positioned at its end, so a reader has to rewind it
	/// first.
	/// </summary>
	public MemoryStream ToStream(bool sendGlow)
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		binaryWriter.Write(GetCubes().GetCount());
		for (int i = 0; i < GetCubes().GetCount(); i++)
		{
			CubeOrientationData cube = GetCubes()[i];
			binaryWriter.Write(cube.Key);
			binaryWriter.Write(cube.Position.x);
			binaryWriter.Write(cube.Position.y);
			binaryWriter.Write(cube.Position.z);
			byte rotation = cube.Orientation;
			if (cube.IsLocked && sendGlow)
			{
				rotation |= 128;
			}
			binaryWriter.Write(rotation);
		}
		return memoryStream;
	}

	public byte[] ToByteArray()
	{
		return ToByteArray(false);
	}

    /// <summary>
    /// Builds the same record layout as ToStream in a list, using BitConverter for the count and
    /// the key.
    /// </summary>
    public byte[] ToByteArray(bool sendGlow)
    {
        List<byte> list = new List<byte>();
        byte[] bytes = BitConverter.GetBytes(this.GetCubes().GetCount());
        list.AddRange(bytes);
        for (int i = 0; i < this.GetCubes().GetCount(); i++)
        {
            CubeOrientationData cube = this.GetCubes()[i];
            bytes = BitConverter.GetBytes(cube.Key);
            list.AddRange(bytes);
            list.Add(cube.Position.x);
            list.Add(cube.Position.y);
            list.Add(cube.Position.z);
            byte item = cube.Orientation;
            if (cube.IsLocked && sendGlow)
            {
                item |= 128;
            }
            list.Add(item);
        }
        return list.ToArray();
    }

	/// <summary>
	/// Reads a count, then per entry a level byte followed by three position bytes. Null or empty
	/// input does nothing. Entries whose position is not in the index are still read, so later
	/// entries stay aligned.
	/// </summary>
	public void ApplyCubeStates(byte[] data)
	{
		if (data != null && data.Length > 0)
		{
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				using (BinaryReader binaryReader = new BinaryReader(memoryStream))
				{
					int num = binaryReader.ReadInt32();
					for (int i = 0; i < num; i++)
					{
						byte b = binaryReader.ReadByte();
						Byte3 position = new Byte3(0, 0, 0);
						position.x = binaryReader.ReadByte();
						position.y = binaryReader.ReadByte();
						position.z = binaryReader.ReadByte();
						if (GetCubes().ContainsKey(position))
						{
							GetCubes()[position].Level = b;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes the count, then each cube's level and position in index order. The array is taken
	/// before the writer and the stream are disposed.
	/// </summary>
	public byte[] ToStateBytes()
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			try
			{
				binaryWriter.Write(GetCubes().GetCount());
				for (int i = 0; i < GetCubes().GetCount(); i++)
				{
					CubeOrientationData cube = GetCubes()[i];
					binaryWriter.Write(cube.Level);
					binaryWriter.Write(cube.Position.x);
					binaryWriter.Write(cube.Position.y);
					binaryWriter.Write(cube.Position.z);
				}
				return memoryStream.ToArray();
			}
			finally
			{
				if (binaryWriter != null)
				{
					((IDisposable)binaryWriter).Dispose();
				}
			}
		}
		finally
		{
			if (memoryStream != null)
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
	}

    /// <summary>
    /// Maps each entity's cube type to the key and its palette index to the level. TryAdd's result
    /// is ignored here, so rejected entities are dropped without any log.
    /// </summary>
    internal static MachineModel FromCubeEntities(IEnumerable<CubeEntity> entities)
    {
        MachineModel machineModel = new MachineModel();
        foreach (CubeEntity entity in entities)
        {
            CubeOrientationData cube = new CubeOrientationData();
            cube.Key = (uint)entity.GetCubeData().cubeType;
            cube.Position = entity.gridPosition;
            cube.Orientation = (byte)entity.orientation;
            cube.Level = entity.PaletteIndex;
            machineModel.GetCubes().TryAdd(cube);
        }
        return machineModel;
    }
}
