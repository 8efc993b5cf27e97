/*
 * Network message carrying a player id, a float value and a list of cube segments in a compact
 * binary form. Set fills the fields before Serialize, and Deserialize rebuilds them from bytes in
 * the same layout. The layout is the id as one byte, the value, a 16-bit segment count and then,
 * for each segment, three grid coordinates and a default flag. A segment's int value follows only
 * when that flag is false.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class EffectBatch : MessageBase
{
    public EffectBatch()
    {
    }

    public EffectBatch(byte[] serializedData)
        : base(serializedData)
    {
    }

    public void Set(int a, float b, List<CubeSegment> c)
    {
        PlayerId = a;
        Value = b;
        Segments = c;
    }

    public override byte[] Serialize()
    {
        using (var memoryStream = new MemoryStream())
        {
            using (var binaryWriter = new BinaryWriter(memoryStream))
            {
                // The id is cut to one byte, so only ids 0 to 255 survive a round trip; 300 reads
                // back as 44.
                binaryWriter.Write((byte)PlayerId);
                binaryWriter.Write(Value);

                // The count is a ushort and the loop runs to it, so a list of 65537 segments
                // writes a count of 1 and only its first segment.
                ushort count = (ushort)Segments.Count;
                binaryWriter.Write(count);

                for (int i = 0; i < count; ++i)
                {
                    CubeSegment segment = Segments[i];
                    binaryWriter.Write(segment.gridPosition.x);
                    binaryWriter.Write(segment.gridPosition.y);
                    binaryWriter.Write(segment.gridPosition.z);
                    binaryWriter.Write(segment.isDefault);
                    // Default segments carry no value bytes. Deserialize checks the same flag
                    // before reading one, which keeps the two in step.
                    if (!segment.isDefault)
                    {
                        binaryWriter.Write(segment.value);
                    }
                }

                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] a)
    {
        // A fresh list is made each time, so a list held from an earlier Set or Deserialize is not
        // changed.
        Segments = new List<CubeSegment>();
        using (var memoryStream = new MemoryStream(a))
        {
            using (var binaryReader = new BinaryReader(memoryStream))
            {
                PlayerId = binaryReader.ReadByte();
                Value = binaryReader.ReadSingle();

                int num = binaryReader.ReadUInt16();

                for (int i = 0; i < num; ++i)
                {
                    var entry = new CubeSegment();
                    // machineId is not in the bytes; each segment takes it from the decoded
                    // PlayerId.
                    entry.machineId = PlayerId;
                    entry.gridPosition.x = binaryReader.ReadByte();
                    entry.gridPosition.y = binaryReader.ReadByte();
                    entry.gridPosition.z = binaryReader.ReadByte();
                    entry.isDefault = binaryReader.ReadBoolean();
                    if (!entry.isDefault)
                    {
                        entry.value = binaryReader.ReadInt32();
                    }

                    Segments.Add(entry);
                }
            }
        }
    }

    public int PlayerId;

    public float Value;

    public List<CubeSegment> Segments;
}
