using System.IO;
using UnityEngine;

/// <summary>
/// The capture points of an arena match as the server registers them: for each point, its position,
/// its rotation and the id it is linked to, all indexed by the point's index. Sent as a byte count
/// followed, per point, by the packed position, the packed rotation and the id.
/// </summary>
internal sealed class CapturePointData : MessageBase
{
    public Vector3[] positions;
    public Quaternion[] rotations;
    public int[] linkedIds;

    public CapturePointData(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)positions.Length);
            for (int i = 0; i < positions.Length; i++)
            {
                Compression.CubeVector position = Compression.CompressVector(positions[i], Compression.FloatPrecision.Position);
                Compression.PackedRotation rotation = Compression.CompressRotation(rotations[i], Compression.FloatPrecision.Rotation);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write(linkedIds[i]);
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int count = reader.ReadByte();
            positions = new Vector3[count];
            rotations = new Quaternion[count];
            linkedIds = new int[count];
            for (int i = 0; i < count; i++)
            {
                Compression.CubeVector position = new Compression.CubeVector();
                Compression.PackedRotation rotation = new Compression.PackedRotation();
                position.x = reader.ReadInt16();
                position.y = reader.ReadInt16();
                position.z = reader.ReadInt16();
                rotation.x = reader.ReadInt16();
                rotation.y = reader.ReadInt16();
                rotation.z = reader.ReadInt16();
                positions[i] = Compression.DecompressVector(position, Compression.FloatPrecision.Position);
                rotations[i] = Compression.DecompressRotation(rotation, Compression.FloatPrecision.Rotation);
                linkedIds[i] = reader.ReadInt32();
            }
        }
    }
}
