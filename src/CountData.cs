/*
 * A network message carrying a single count, serialized as one byte.
 */
using System.IO;

internal sealed class CountData : MessageBase
{
    public CountData()
    {
    }

    public CountData(byte[] data) : base(data)
    {
    }

    public void SetCount(int count)
    {
        this.count = count;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Only the low byte is written, so values wrap. 300 is read back as 44, and a
                // negative count comes back as a value from 0 to 255.
                binaryWriter.Write((byte)this.count);
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // Reads the byte written by Serialize, so the result always lies between 0 and
                // 255.
                this.count = (int)binaryReader.ReadByte();
            }
        }
    }

    public int count;
}
