/*
 * Message that keeps a list of ints and serializes it as a 4-byte count followed by one byte per
 * value; Deserialize reads the same layout back into a new list.
 */
using System;
using System.IO;

internal sealed class IntListSerializer : MessageBase
{
    private System.Collections.Generic.List<int> _values;

    public IntListSerializer(System.Collections.Generic.List<int> initialValue)
    {
        this.SetValues(initialValue);
    }

    public IntListSerializer(byte[] bytes) : base(bytes)
    {
    }

    public System.Collections.Generic.List<int> Values()
    {
        return this._values;
    }

    private void SetValues(System.Collections.Generic.List<int> values)
    {
        this._values = values;
    }

    public override byte[] Serialize()
    {
        byte[] array;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write(this.Values().Count);
                for (int i = 0; i < this.Values().Count; i++)
                {
                    // Convert.ToByte throws for values outside 0 to 255, so only that range
                    // round-trips. For example, [3, 200] becomes the bytes 02 00 00 00 03 C8.
                    binaryWriter.Write(Convert.ToByte(this.Values()[i]));
                }
                array = memoryStream.ToArray();
            }
        }
        return array;
    }

    public override void Deserialize(byte[] bytes)
    {
        // The existing values are replaced, not appended to.
        this.SetValues(new System.Collections.Generic.List<int>());
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                // The count is read as a little-endian Int32; too few bytes after it make ReadByte
                // throw EndOfStreamException.
                int num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    this.Values().Add(Convert.ToInt32(binaryReader.ReadByte()));
                }
            }
        }
    }
}
