/*
 * Packs a single int into a one-byte payload and reads it back: Serialize writes one byte, and
 * Deserialize reads the first byte of the given data into value.
 */
using System.IO;

sealed class ByteValueSerializer : MessageBase
{
    public int value;

    public ByteValueSerializer(byte[] data) : base(data)
    {
    }

    public ByteValueSerializer(int value)
    {
        this.value = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The cast keeps only the low eight bits, so a value of 300 is written as 44.
                writer.Write((byte)value);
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
                value = reader.ReadByte();
            }
        }
    }
}
