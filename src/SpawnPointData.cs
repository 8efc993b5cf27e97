/*
 * Network message for a spawn point with a fixed binary layout. The compressed position is written
 * as three Int16 values, then three floats for strength, duration and delay, then one byte each
 * for level and variant. Deserialize must read the fields in exactly the order Serialize writes
 * them.
 */
using System.IO;
using UnityEngine;

internal sealed class SpawnPointData : MessageBase
{
	public Vector3 Position;

	public float Strength;

	public float Duration;

	public float Delay;

	public int Level;

	public int Variant;

	public SpawnPointData()
	{
	}

	public SpawnPointData(byte[] data)
		: base(data)
	{
	}

	/// <summary>
	/// Returns this, so a new message can be configured and passed on in one expression.
	/// </summary>
	public SpawnPointData Configure(Vector3 position, float strength, float duration, float delay, int level, int variant)
	{
		Position = position;
		Strength = strength;
		Duration = duration;
		Delay = delay;
		Level = level;
		Variant = variant;
		return this;
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				Compression.CubeVector compressed = Compression.CompressVector(Position, Compression.FloatPrecision.Position);
				binaryWriter.Write(compressed.x);
				binaryWriter.Write(compressed.y);
				binaryWriter.Write(compressed.z);
				binaryWriter.Write(Strength);
				binaryWriter.Write(Duration);
				binaryWriter.Write(Delay);
				// Level and Variant keep only their low byte, so values outside 0 to 255 change in
				// transit; for example, 300 is read back as 44.
				binaryWriter.Write((byte)Level);
				binaryWriter.Write((byte)Variant);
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
				Compression.CubeVector compressed = new Compression.CubeVector();
				compressed.x = binaryReader.ReadInt16();
				compressed.y = binaryReader.ReadInt16();
				compressed.z = binaryReader.ReadInt16();
				Position = Compression.DecompressVector(compressed, Compression.FloatPrecision.Position);
				Strength = binaryReader.ReadSingle();
				Duration = binaryReader.ReadSingle();
				Delay = binaryReader.ReadSingle();
				Level = binaryReader.ReadByte();
				Variant = binaryReader.ReadByte();
			}
		}
	}
}
