/*
 * Carries a position, rotation and small integer ID as a compact network message. SetTransform
 * fills the fields and returns the packet for chaining. Serialize compresses position and rotation
 * through Compression and writes them followed by the ID, and Deserialize reads them back in the
 * same order.
 */
using System.IO;
using UnityEngine;

internal sealed class TransformPacket2 : MessageBase
{
    public Vector3 position;
    public Quaternion rotation;
    public int id;

    public TransformPacket2() : base()
    {
    }

    public TransformPacket2(byte[] data) : base(data)
    {
    }

    public TransformPacket2 SetTransform(Vector3 newPosition, Quaternion newRotation, int newId)
    {
        position = newPosition;
        rotation = newRotation;
        id = newId;
        return this;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            Compression.CubeVector vector = Compression.CompressVector(position, Compression.FloatPrecision.Gizmo);
            writer.Write(vector.x);
            writer.Write(vector.y);
            writer.Write(vector.z);
            Compression.PackedRotation packed = Compression.CompressRotation(rotation, Compression.FloatPrecision.Byte);
            writer.Write(packed.x);
            writer.Write(packed.y);
            writer.Write(packed.z);
            // Only the low byte of the ID is kept, so IDs above 255 wrap: 300 comes back as 44.
            writer.Write((byte)id);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            // Reads six 16-bit values and then one byte, so any change to the write order or field
            // types in Serialize must be matched here.
            Compression.CubeVector vector = new Compression.CubeVector();
            vector.x = reader.ReadInt16();
            vector.y = reader.ReadInt16();
            vector.z = reader.ReadInt16();
            position = Compression.DecompressVector(vector, Compression.FloatPrecision.Gizmo);

            Compression.PackedRotation packed = new Compression.PackedRotation();
            packed.x = reader.ReadInt16();
            packed.y = reader.ReadInt16();
            packed.z = reader.ReadInt16();
            rotation = Compression.DecompressRotation(packed, Compression.FloatPrecision.Byte);
            id = reader.ReadByte();
        }
    }
}
