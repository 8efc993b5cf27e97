/*
 * Network message carrying two int-keyed uint maps that share the same keys, plus a count, in a
 * compact binary form. Serialize writes the entry count, then for each key of the first map its
 * key, first value and second value, then the count. Deserialize reads the data back in that same
 * order into new maps.
 */
using System.Collections.Generic;
using System.IO;

sealed class ValueMapState : MessageBase
{
    Dictionary<int, uint> _firstMap;
    Dictionary<int, uint> _secondMap;
    int _count;

    public ValueMapState(Dictionary<int, uint> secondMap, Dictionary<int, uint> firstMap, int count)
    {
        SetSecondMap(secondMap);
        SetFirstMap(firstMap);
        SetCount(count);
    }

    public ValueMapState(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            // The entry count and each key are written as single bytes, so only keys from 0 to 255
            // and up to 255 entries survive a round trip.
            writer.Write((byte)FirstMap().Count);
            foreach (KeyValuePair<int, uint> pair in FirstMap())
            {
                writer.Write((byte)pair.Key);
                writer.Write(pair.Value);
                // Every key in FirstMap must also be present in SecondMap, or this lookup throws
                // KeyNotFoundException.
                writer.Write(SecondMap()[pair.Key]);
            }
            writer.Write(Count());
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        // New maps replace any held ones, so decoding never merges with earlier content. A
        // duplicate key in the data makes Add throw.
        SetFirstMap(new Dictionary<int, uint>());
        SetSecondMap(new Dictionary<int, uint>());

        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            int entries = reader.ReadByte();
            for (int i = 0; i < entries; i++)
            {
                int key = reader.ReadByte();
                uint firstValue = reader.ReadUInt32();
                uint secondValue = reader.ReadUInt32();
                FirstMap().Add(key, firstValue);
                SecondMap().Add(key, secondValue);
            }
            SetCount(reader.ReadInt32());
        }
    }

    public Dictionary<int, uint> FirstMap()
    {
        return _firstMap;
    }

    void SetFirstMap(Dictionary<int, uint> map)
    {
        _firstMap = map;
    }

    public Dictionary<int, uint> SecondMap()
    {
        return _secondMap;
    }

    void SetSecondMap(Dictionary<int, uint> map)
    {
        _secondMap = map;
    }

    public int Count()
    {
        return _count;
    }

    void SetCount(int count)
    {
        _count = count;
    }
}
