/*
 * Carries a two-level lookup table, an int key mapping to a dictionary of uint pairs, and turns it
 * into a compact binary message and back. The layout is one byte for the outer count, then one
 * byte for each outer key, a four-byte inner count, and four-byte key and value pairs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal sealed class LookupTableData : MessageBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<int, Dictionary<uint, uint>> table;

    public LookupTableData(Dictionary<int, Dictionary<uint, uint>> a)
    {
        this.SetTable(a);
    }

    public LookupTableData(byte[] a)
      : base(a)
    {
    }

    public Dictionary<int, Dictionary<uint, uint>> GetTable() => this.table;

    private void SetTable(Dictionary<int, Dictionary<uint, uint>> a)
    {
        this.table = a;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter((Stream) memoryStream))
            {
                // Convert.ToByte throws OverflowException above 255, so the table can hold at most
                // 255 outer entries, and each outer key must be between 0 and 255.
                writer.Write(System.Convert.ToByte(this.GetTable().Count));
                foreach (KeyValuePair<int, Dictionary<uint, uint>> keyValuePair in this.GetTable())
                {
                    writer.Write(System.Convert.ToByte(keyValuePair.Key));
                    // Written as a four-byte int. For example, one outer key with a single pair
                    // serializes to 1 + 1 + 4 + 8 = 14 bytes.
                    writer.Write(keyValuePair.Value.Keys.Count);
                    foreach (KeyValuePair<uint, uint> kvp in keyValuePair.Value)
                    {
                        writer.Write(kvp.Key);
                        writer.Write(kvp.Value);
                    }
                }
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] a)
    {
        // Any previous table is replaced, not merged.
        this.SetTable(new Dictionary<int, Dictionary<uint, uint>>());
        using (MemoryStream memoryStream = new MemoryStream(a))
        {
            using (BinaryReader binaryReader = new BinaryReader((Stream) memoryStream))
            {
                int num1 = System.Convert.ToInt32(binaryReader.ReadByte());
                for (int index1 = 0; index1 < num1; ++index1)
                {
                    int key = System.Convert.ToInt32(binaryReader.ReadByte());
                    Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
                    // A repeated outer or inner key in the data makes Dictionary.Add throw
                    // ArgumentException, and data that ends early makes the reader throw
                    // EndOfStreamException.
                    this.GetTable().Add(key, dictionary);
                    int num2 = binaryReader.ReadInt32();
                    for (int index2 = 0; index2 < num2; ++index2)
                    {
                        uint num3 = binaryReader.ReadUInt32();
                        uint num4 = binaryReader.ReadUInt32();
                        dictionary.Add(num3, num4);
                    }
                }
            }
        }
    }
}
