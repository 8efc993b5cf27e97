/*
 * Network message carrying an id, a name, a position and a rotation as a binary record. Serialize
 * writes the int, the length-prefixed name, three position floats and four rotation floats in x,
 * y, z, w order. Deserialize reads them back in exactly the same order, so the two methods must
 * change together.
 */
using System;
using System.IO;

internal sealed class TransformSnapshot : MessageBase
{
    public int id;
    public string name;
    public UnityEngine.Vector3 position;
    public UnityEngine.Quaternion rotation;

    public TransformSnapshot()
    {

    }

    public TransformSnapshot(Byte[] packet) : base(packet)
    {

    }

    public override Byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(id);
            // BinaryWriter.Write(string) throws on null, so name must be set before serializing.
            writer.Write(name);
            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
            writer.Write(rotation.x);
            writer.Write(rotation.y);
            writer.Write(rotation.z);
            writer.Write(rotation.w);

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            // A buffer shorter than the full record makes a read throw EndOfStreamException.
            id = reader.ReadInt32();
            name = reader.ReadString();
            position.x = reader.ReadSingle();
            position.y = reader.ReadSingle();
            position.z = reader.ReadSingle();
            rotation.x = reader.ReadSingle();
            rotation.y = reader.ReadSingle();
            rotation.z = reader.ReadSingle();
            rotation.w = reader.ReadSingle();
        }
    }
}
