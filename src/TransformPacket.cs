/*
 * Network message for a position, a rotation and a sequence number, packed through Compression.
 * Serialize writes three compressed position components, three compressed rotation components and
 * then the sequence as a 32-bit integer. Deserialize reads them back in that order and
 * decompresses them with the same scale constants.
 */
using System.IO;
using UnityEngine;

internal sealed class TransformPacket : MessageBase
{
    public Vector3 Position;
    public Quaternion Rotation;
    public int Sequence;

    public TransformPacket(Vector3 position, Quaternion rotation, int sequence)
    {
        Position = position;
        Rotation = rotation;
        Sequence = sequence;
    }

    public TransformPacket(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // PositionScale and RotationScale must match the scales used in Deserialize, or
                // the values decode at the wrong magnitude.
                Compression.CubeVector position = Compression.CompressVector(Position, Compression.FloatPrecision.PositionScale);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
                Compression.PackedRotation rotation = Compression.CompressRotation(Rotation, Compression.FloatPrecision.RotationScale);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write(Sequence);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                Compression.CubeVector position = new Compression.CubeVector();
                // Each component is read back as a 16-bit integer, so the written stream must hold
                // two bytes per component for the sequence after them to line up.
                position.x = reader.ReadInt16();
                position.y = reader.ReadInt16();
                position.z = reader.ReadInt16();
                Position = Compression.DecompressVector(position, Compression.FloatPrecision.PositionScale);
                Compression.PackedRotation rotation = new Compression.PackedRotation();
                rotation.x = reader.ReadInt16();
                rotation.y = reader.ReadInt16();
                rotation.z = reader.ReadInt16();
                // The values are rebuilt from packed 16-bit integers, so they match the sent
                // transform only to the precision the scale allows.
                Rotation = Compression.DecompressRotation(rotation, Compression.FloatPrecision.RotationScale);
                Sequence = reader.ReadInt32();
            }
        }
    }
}
