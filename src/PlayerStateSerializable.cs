/*
 * Network message for a player's state: position, velocity, two small indices and a three-byte
 * tint. Serialize writes the six vector components through Compression with a fixed precision and
 * then writes five raw bytes. Deserialize reads the same fields back in the same order, so both
 * methods must change together.
 */
using System.IO;

using UnityEngine;

internal sealed class PlayerStateSerializable : MessageBase
{
	/// <summary>
	/// Serialize and Deserialize must share this precision, or decoded floats come back scaled
	/// wrongly.
	/// </summary>
	private const Compression.FloatPrecision Precision = (Compression.FloatPrecision)768;

	public Vector3                                                      Position;
	public Vector3                                                      Velocity;
	public int                                                          PoseIndex;
	public int                                                          WeaponIndex2;
	public Byte3                                                        Tint;

	public PlayerStateSerializable() {}
	public PlayerStateSerializable(byte[] data) : base(data) {}

	/// <summary>
	/// Stores the five arguments in order into Position, Velocity, PoseIndex, WeaponIndex2 and
	/// Tint.
	/// </summary>
	public void SetState(Vector3                                   rotation,
	                 Vector3                                       movedirection3D,
	                 int                                           stance,
	                 int                                           action,
	                 Byte3                                         velocity)
	{
		Position        = rotation;
		Velocity        = movedirection3D;
		PoseIndex       = stance;
		WeaponIndex2    = action;
		Tint            = velocity;
	}

    public override byte[] Serialize()
    {
		using (var stream = new MemoryStream())
		using (var writter = new BinaryWriter(stream))
		{
			// Deserialize reads each component back as an Int16, so the written value must occupy
			// exactly two bytes to keep the later fields aligned.
			writter.Write(Compression.CompressFloat(Position.x,  Precision));
			writter.Write(Compression.CompressFloat(Position.y,  Precision));
			writter.Write(Compression.CompressFloat(Position.z,  Precision));
			writter.Write(Compression.CompressFloat(Velocity.x,  Precision));
			writter.Write(Compression.CompressFloat(Velocity.y,  Precision));
			writter.Write(Compression.CompressFloat(Velocity.z,  Precision));
			// Both indices are truncated to one byte. For example, 300 is sent as 44 and -1 is
			// read back as 255.
			writter.Write((byte)(PoseIndex));
			writter.Write((byte)(WeaponIndex2));
			writter.Write(Tint.x);
			writter.Write(Tint.y);
			writter.Write(Tint.z);

			return stream.ToArray();
		}
	}

    /// <summary>
    /// Expects 17 bytes: six Int16 values, then five bytes. Shorter data makes BinaryReader throw
    /// EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
		using (var stream = new MemoryStream(data))
		using (var reader = new BinaryReader(stream))
		{
			// Position and Velocity are fields, so assigning a component updates the stored
			// Vector3 in place.
			Position.x      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			Position.y      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			Position.z      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			Velocity.x      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			Velocity.y      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			Velocity.z      = Compression.DecompressFloat(reader.ReadInt16(), Precision);
			PoseIndex       = reader.ReadByte();
			WeaponIndex2    = reader.ReadByte();
			Tint.x          = reader.ReadByte();
			Tint.y          = reader.ReadByte();
			Tint.z          = reader.ReadByte();
		}
	}
}
