/*
 * Converts an owner index, a position and a rotation to a compact byte payload and back. Serialize
 * compresses the position at high precision and the rotation at low precision into three
 * components each, writes those six components, then writes the owner. Deserialize reads the same
 * fields in the same order and decompresses them with the matching precision levels.
 */
using System.IO;
using UnityEngine;

internal sealed class PlacementMessage : MessageBase
{
    public CapturePointIndex Owner;
    public Vector3 Position;
    public Quaternion Rotation;

    public PlacementMessage(byte[] data) : base(data)
    {
    }

    public PlacementMessage(CapturePointIndex owner, Vector3 position, Quaternion rotation)
    {
        Position = position;
        Rotation = rotation;
        Owner = owner;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Deserialize decompresses with these same precision levels, so changing the level on
            // one side alone would decode a different value.
            Compression.CubeVector position = Compression.CompressVector(Position, Compression.FloatPrecision.High);
            Compression.PackedRotation rotation = Compression.CompressRotation(Rotation, Compression.FloatPrecision.Low);
            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
            writer.Write(rotation.x);
            writer.Write(rotation.y);
            writer.Write(rotation.z);
            // Owner goes last as a single byte, after the six components that Deserialize reads as
            // 16-bit values, so its enum value must fit 0 to 255 and the field order must stay
            // fixed.
            writer.Write((byte)Owner);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            Compression.CubeVector position = new Compression.CubeVector();
            Compression.PackedRotation rotation = new Compression.PackedRotation();
            position.x = reader.ReadInt16();
            position.y = reader.ReadInt16();
            position.z = reader.ReadInt16();
            rotation.x = reader.ReadInt16();
            rotation.y = reader.ReadInt16();
            rotation.z = reader.ReadInt16();
            Position = Compression.DecompressVector(position, Compression.FloatPrecision.High);
            Rotation = Compression.DecompressRotation(rotation, Compression.FloatPrecision.Low);
            Owner = (CapturePointIndex)reader.ReadByte();
        }
    }
}
