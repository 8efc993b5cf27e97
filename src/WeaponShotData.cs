/*
 * Network message for a weapon shot, carrying owner, machine and slot ids, item size, origin,
 * direction, cooldown and a list of cube segments that share one target type. Serialize packs
 * these into a compact binary layout that Deserialize reads back in the same order, so the two
 * must change together. Ids go out as single bytes, origin and direction as compressed floats, and
 * cooldown at full float precision. Received segments take the owner as their machine id, because
 * no per-segment machine id is sent. The empty constructor plus Initialize lets one instance be
 * filled again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Simulation.Hardware.Weapons;
using UnityEngine;

sealed class WeaponShotData : MessageBase
{
    public int               Owner;
    public int               MachineId;
    public int               Slot;
    public List<CubeSegment> Entries;
    public TargetType        TargetType;
    public float             Cooldown;
    public ItemSize          Size;
    public Vector3           Origin;
    public Vector3           Direction;

    public WeaponShotData(byte[] data) : base(data)
    {
    }

    public WeaponShotData()
    {
    }

    public void Initialize(int owner, int machineId, int slot, List<CubeSegment> entries, Vector3 origin,
                           Vector3 direction, ItemSize size, TargetType targetType, float cooldown)
    {
        Owner      = owner;
        MachineId  = machineId;
        Slot       = slot;
        Entries    = entries;
        Direction  = direction;
        Origin     = origin;
        Size       = size;
        TargetType = targetType;
        Cooldown   = cooldown;
    }

    public void IncreaseCooldown()
    {
        // Adds 0.001 to the cooldown, so 0.5 becomes 0.501.
        Cooldown += 0.001f;
    }

    public override byte[] Serialize()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            // The byte casts keep only the low 8 bits, so an id of 256 arrives as 0.
            writer.Write((byte)Owner);
            writer.Write((byte)MachineId);
            writer.Write((byte)Slot);
            writer.Write((int)Size);
            // Origin and direction use different precision values, and each is read back as a
            // 16-bit value with the matching precision, so CompressFloat must produce 16 bits.
            writer.Write(Compression.CompressFloat(Origin.x, (Compression.FloatPrecision)768));
            writer.Write(Compression.CompressFloat(Origin.y, (Compression.FloatPrecision)768));
            writer.Write(Compression.CompressFloat(Origin.z, (Compression.FloatPrecision)768));
            writer.Write(Compression.CompressFloat(Direction.x, (Compression.FloatPrecision)255));
            writer.Write(Compression.CompressFloat(Direction.y, (Compression.FloatPrecision)255));
            writer.Write(Compression.CompressFloat(Direction.z, (Compression.FloatPrecision)255));
            writer.Write(Cooldown);

            // The count is cut to 16 bits, and the loop uses that cut count, so the number of
            // entries written always matches the count that is read.
            ushort count = (ushort)Entries.Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                CubeSegment entry = Entries[i];
                // Grid coordinates are read back as single bytes, so each one must be written at
                // byte width.
                writer.Write(entry.gridPosition.x);
                writer.Write(entry.gridPosition.y);
                writer.Write(entry.gridPosition.z);
                // Segment values are cut to 16 bits, so 70000 arrives as 4464.
                writer.Write((ushort)entry.value);
                // The same target type is written after every entry; on reading, each copy
                // overwrites the last.
                writer.Write(Convert.ToByte((int)TargetType));
            }

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh list replaces any earlier one, so entries from a previous message don't carry
        // over.
        Entries = new List<CubeSegment>();

        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            Owner       = reader.ReadByte();
            MachineId   = reader.ReadByte();
            Slot        = reader.ReadByte();
            Size        = (ItemSize)reader.ReadInt32();
            Origin.x    = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)768);
            Origin.y    = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)768);
            Origin.z    = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)768);
            Direction.x = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)255);
            Direction.y = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)255);
            Direction.z = Compression.DecompressFloat(reader.ReadInt16(), (Compression.FloatPrecision)255);
            Cooldown    = reader.ReadSingle();

            // With zero entries no target type is read, so TargetType keeps its earlier value.
            int count = reader.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                var entry = new CubeSegment();
                // Each segment takes the owner as its machine id.
                entry.machineId   = Owner;
                entry.gridPosition.x = reader.ReadByte();
                entry.gridPosition.y = reader.ReadByte();
                entry.gridPosition.z = reader.ReadByte();
                entry.value   = reader.ReadUInt16();
                TargetType   = (TargetType)Convert.ToInt32(reader.ReadByte());
                Entries.Add(entry);
            }
        }
    }
}
