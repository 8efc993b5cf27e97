/*
 * Packs an unsigned id and a signed count into an eight-byte message and reads them back;
 * Serialize writes the id then the count, and Deserialize must read the same widths in the same
 * order.
 */
using System;
using System.IO;

sealed class IdCountPair : MessageBase
{
    public uint Id;
    public int Count;
    public IdCountPair(uint id, int count)
    {
        Id = id;
        Count = count;
    }
    public IdCountPair(byte[] data) : base(data)
    {
    }
    public override byte[] Serialize()
    {
        using (MemoryStream ms = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(ms))
        {
            // BitConverter uses the machine's byte order, so both ends must share endianness; for
            // example, an Id of 1 on a little-endian machine becomes 01 00 00 00.
            writer.Write(BitConverter.GetBytes(Id));
            writer.Write(BitConverter.GetBytes(Count));
            return ms.ToArray();
        }
    }
    public override void Deserialize(byte[] __data)
    {
        using (MemoryStream ms = new MemoryStream(__data))
        using (BinaryReader reader = new BinaryReader(ms))
        {
            Id = BitConverter.ToUInt32(reader.ReadBytes(4), 0);
            // If fewer than eight bytes arrive, ReadBytes returns a short array and the conversion
            // throws.
            Count = BitConverter.ToInt32(reader.ReadBytes(4), 0);
        }
    }
}
