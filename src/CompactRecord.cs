/*
 * Packs an index and two floats into a small byte message and unpacks them again. The floats pass
 * through Compression at Error4 precision, so the values read back can differ slightly from the
 * ones written.
 */
using System.IO;

internal sealed class CompactRecord : MessageBase
{
    public CompactRecord(byte[] data) : base(data)
    {
    }

    public CompactRecord(int index, float offset, float scale)
    {
        this.index = index;
        this.offset = offset;
        this.scale = scale;
    }

    public override byte[] Serialize()
    {
        byte[] returnStream;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Only the low eight bits of index survive the byte cast, so 300 is written and
                // read back as 44.
                binaryWriter.Write((byte)this.index);
                binaryWriter.Write(Compression.klg(this.offset, Compression.FloatPrecision.Error4));
                binaryWriter.Write(Compression.klg(this.scale, Compression.FloatPrecision.Error4));
                returnStream = memoryStream.ToArray();
            }
        }
        return returnStream;
    }

    public override void Deserialize(byte[] inFrom)
    {
        using (MemoryStream memoryStream = new MemoryStream(inFrom))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // Fields are read in the order Serialize writes them, as one byte each, and the
                // two floats go through klh at the same precision klg used.
                this.index = binaryReader.ReadByte();
                this.offset = Compression.klh(binaryReader.ReadByte(), Compression.FloatPrecision.Error4);
                this.scale = Compression.klh(binaryReader.ReadByte(), Compression.FloatPrecision.Error4);
            }
        }
    }


    public int index;
    public float offset;
    public float scale;
}
