/*
 * Packs a mode and a value into a three-byte body, one byte followed by a little-endian 16-bit
 * integer, and reads them back in that same order.
 */
using System.IO;

internal sealed class CompactPayload : MessageBase
{
    public int Value;

    public int Mode;

    public CompactPayload(byte[] payload) : base(payload)
    {
    }

    public CompactPayload(int mode, int value)
    {
        this.Mode = mode;
        this.Value = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
        {
            // The casts truncate, and Value is read back as a signed short, so a Value of 40000
            // returns as -25536.
            binaryWriter.Write((byte)this.Mode);
            binaryWriter.Write((short)this.Value);
            return memoryStream.ToArray();
        }
    }

    public override void Deserialize(byte[] payload)
    {
        using (MemoryStream memoryStream = new MemoryStream(payload))
        using (BinaryReader binaryReader = new BinaryReader(memoryStream))
        {
            this.Mode = binaryReader.ReadByte();
            this.Value = binaryReader.ReadInt16();
        }
    }
}
