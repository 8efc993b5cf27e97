/*
 * Network message holding an id, a level and flags. It is packed as a 9-byte little-endian record:
 * a 4-byte int id, a 1-byte level and a 4-byte uint flags. Deserialize must read the fields in the
 * same order Serialize writes them.
 */
using System;
using System.IO;

internal sealed class SyncDataPacket : MessageBase
{
    int  _id;
    int  _level;
    uint _flags;

    public SyncDataPacket(int id)
    {
        SetId(id);
    }

    public SyncDataPacket(byte[] data) : base(data)
    {
    }

    public int GetId()
    {
        return _id;
    }

    void SetId(int id)
    {
        _id = id;
    }

    public int GetLevel()
    {
        return _level;
    }

    void SetLevel(int level)
    {
        _level = level;
    }

    public uint GetFlags()
    {
        return _flags;
    }

    void SetFlags(uint flags)
    {
        _flags = flags;
    }

    public void UpdateFlags(uint flags)
    {
        SetFlags(flags);
    }

    public void UpdateId(int id)
    {
        SetId(id);
    }

    public void UpdateLevel(int level)
    {
        SetLevel(level);
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(GetId());
                // Convert.ToByte throws OverflowException for levels outside 0 to 255, so a level
                // of 300 or -1 fails serialization.
                writer.Write(Convert.ToByte(GetLevel()));
                writer.Write(GetFlags());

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
                SetId(reader.ReadInt32());
                // The byte is widened back to int, so deserialized levels are always 0 to 255.
                SetLevel(Convert.ToInt32(reader.ReadByte()));
                SetFlags(reader.ReadUInt32());
            }
        }
    }
}
