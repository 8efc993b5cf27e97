/*
 * Network message carrying a position, a rotation and a code, packed as compressed fixed-size
 * fields. Serialize writes the compressed position and rotation components followed by one byte of
 * code, and Deserialize reads six 16-bit values and a byte in that same order, so the two must
 * change together. Velocity and Acceleration never go on the wire, so a received message leaves
 * them at whatever they held, which is zero for a new instance.
 */
using System.IO;
using UnityEngine;

sealed class PositionSyncData : MessageBase
{
    public Vector3    Position;
    public Quaternion Rotation;
    public int        Code;
    public Vector3    Velocity;
    public Vector3    Acceleration;

    public PositionSyncData(byte[] data) : base(data)
    {
    }

    public PositionSyncData(Vector3 position, Quaternion rotation, int code)
    {
        Position     = position;
        Rotation     = rotation;
        Code         = code;
        Velocity     = Vector3.zero;
        Acceleration = Vector3.zero;
    }

    public PositionSyncData(Vector3 position, Quaternion rotation, int code, Vector3 velocity, Vector3 acceleration)
    {
        Position     = position;
        Rotation     = rotation;
        Code         = code;
        Velocity     = velocity;
        Acceleration = acceleration;
    }

    public override byte[] Serialize()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            // Position and rotation each use their own precision value, and Deserialize must pass
            // the same ones to recover close values.
            Compression.CubeVector     position = Compression.CompressVector(Position, (Compression.FloatPrecision)768);
            Compression.PackedRotation rotation = Compression.CompressRotation(Rotation, (Compression.FloatPrecision)4);

            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
            writer.Write(rotation.x);
            writer.Write(rotation.y);
            writer.Write(rotation.z);
            // Only the low 8 bits of Code are sent, so a code of 300 arrives as 44.
            writer.Write((byte)Code);

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            var position = new Compression.CubeVector();
            var rotation = new Compression.PackedRotation();

            // Fields are read in the order Serialize wrote them: three position components, then
            // three rotation components.
            position.x = reader.ReadInt16();
            position.y = reader.ReadInt16();
            position.z = reader.ReadInt16();
            rotation.x = reader.ReadInt16();
            rotation.y = reader.ReadInt16();
            rotation.z = reader.ReadInt16();

            Position = Compression.DecompressVector(position, (Compression.FloatPrecision)768);
            Rotation = Compression.DecompressRotation(rotation, (Compression.FloatPrecision)4);
            // The code is read as an unsigned byte, so it always comes back between 0 and 255.
            Code     = reader.ReadByte();
        }
    }
}
