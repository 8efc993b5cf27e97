/*
 * A network message that holds exactly two booleans and serializes them as two bytes in array
 * order. The bool[] constructor copies the first two elements, so its argument needs at least two;
 * the bool constructor sets both flags to the same value.
 */
using System.IO;

internal sealed class FlagPairData : MessageBase
{
    /// <summary>
    /// Always length 2, and every loop here relies on that.
    /// </summary>
    public bool[] flags = new bool[2];

    public FlagPairData(byte[] req) : base( req )
    {
    }

    public FlagPairData(bool[] val)
    {
        for (int i = 0; i < 2; i++)
        {
            this.flags[i] = val[i];
        }
    }

    public FlagPairData(bool value)
    {
        for (int i = 0; i < 2; i++)
        {
            this.flags[i] = value;
        }
    }

    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream ))
            {
                for (int i = 0; i < 2; i++)
                {
                    // Each bool is written as one byte.
                    binaryWriter.Write(this.flags[i] );
                }
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    public override void Deserialize(byte[] buffer)
    {
        using (MemoryStream memoryStream = new MemoryStream(buffer ))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream ))
            {
                for (int i = 0; i < 2; i++)
                {
                    // Any non-zero byte reads as true. A buffer shorter than two bytes throws
                    // EndOfStreamException.
                    this.flags[i] = binaryReader.ReadBoolean();
                }
            }
        }
    }
}
