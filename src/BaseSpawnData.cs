/*
 * Carries each team's base placement as a message and turns it into bytes and back. Serialize and
 * Deserialize must keep the same field order, since the bytes carry no names or types. The
 * constructor taking arrays builds a message to send, and the one taking bytes builds a received
 * one.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Where each team's base stands: one position and rotation per team, indexed by team, and the row
/// its cubes take. On the wire: the row, the team count, then each team's position and rotation as
/// floats.
/// </summary>
sealed class BaseSpawnData : MessageBase
{
    public int Row;
    /// <summary>
    /// Empty by default, so a fresh message serializes to just the row and a zero count, five
    /// bytes.
    /// </summary>
    public Vector3[] Positions = new Vector3[0];
    public Quaternion[] Rotations = new Quaternion[0];

    public BaseSpawnData(byte[] data) : base(data)
    {
    }

    public BaseSpawnData(int row, Vector3[] positions, Quaternion[] rotations)
    {
        Row = row;
        Positions = positions;
        Rotations = rotations;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Row);
                // The count is one byte, so at most 255 teams fit, and Rotations must be at least
                // as long as Positions.
                writer.Write((byte)Positions.Length);
                // Each team takes 28 bytes, seven floats; two teams make 5 + 56 = 61 bytes.
                for (int i = 0; i < Positions.Length; i++)
                {
                    writer.Write(Positions[i].x);
                    writer.Write(Positions[i].y);
                    writer.Write(Positions[i].z);
                    writer.Write(Rotations[i].x);
                    writer.Write(Rotations[i].y);
                    writer.Write(Rotations[i].z);
                    writer.Write(Rotations[i].w);
                }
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
                Row = reader.ReadInt32();
                int count = reader.ReadByte();
                Positions = new Vector3[count];
                Rotations = new Quaternion[count];
                for (int i = 0; i < count; i++)
                {
                    Positions[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    Rotations[i] = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                }
            }
        }
    }
}
