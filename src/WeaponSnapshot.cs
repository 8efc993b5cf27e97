/// <summary>
/// Network message describing weapon hits: for each hit a position, direction, primary and
/// secondary flag and target type, plus a hit count, zone count, weight and item descriptor.
/// Initialize fills it from existing lists by reference. Serialize packs it into a compact byte
/// layout, and Deserialize reads that layout back by appending to the lists. Each parallel list
/// must hold at least HitCount entries before Serialize runs.
/// </summary>
internal sealed class WeaponSnapshot : MessageBase
{
    public int HitCount;

    public int ZoneCount;

    public float Weight;

    public Svelto.DataStructures.FasterList<UnityEngine.Vector3> Positions = new Svelto.DataStructures.FasterList<UnityEngine.Vector3>();

    public Svelto.DataStructures.FasterList<UnityEngine.Vector3> Directions = new Svelto.DataStructures.FasterList<UnityEngine.Vector3>();

    public Svelto.DataStructures.FasterList<bool> SecondaryFlags = new Svelto.DataStructures.FasterList<bool>();

    public Svelto.DataStructures.FasterList<bool> PrimaryFlags = new Svelto.DataStructures.FasterList<bool>();

    public Svelto.DataStructures.FasterList<global::Simulation.Hardware.Weapons.TargetType> TargetTypes = new Svelto.DataStructures.FasterList<global::Simulation.Hardware.Weapons.TargetType>();

    /// <summary>
    /// Deserialize writes category and size into this descriptor object rather than replacing it.
    /// </summary>
    public ItemDescriptor Descriptor = new DefaultItemDescriptor(ItemCategory.NotAFunctionalItem, ItemSize.NotAWeapon);

    public WeaponSnapshot()
    {
    }

    public WeaponSnapshot(byte[] data) : 
            base(data)
    {
    }

    public void Initialize(int hitCount, int zoneCount, ItemDescriptor descriptor, Svelto.DataStructures.FasterList<UnityEngine.Vector3> positions, Svelto.DataStructures.FasterList<UnityEngine.Vector3> directions, Svelto.DataStructures.FasterList<bool> secondaryFlags, Svelto.DataStructures.FasterList<bool> primaryFlags, float weight, Svelto.DataStructures.FasterList<global::Simulation.Hardware.Weapons.TargetType> targetTypes)
    {
        this.HitCount = hitCount;
        this.ZoneCount = zoneCount;
        // The lists are kept by reference, so later changes made by the caller also show up in
        // this snapshot.
        this.Positions = positions;
        this.Directions = directions;
        this.SecondaryFlags = secondaryFlags;
        this.PrimaryFlags = primaryFlags;
        this.TargetTypes = targetTypes;
        this.Descriptor = descriptor;
        this.Weight = weight;
    }

    public override byte[] Serialize()
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
            {
                // Both counts are cast to a byte, which keeps only the low 8 bits, so they must
                // stay within 0 to 255.
                writer.Write((byte)this.HitCount);
                writer.Write((byte)this.ZoneCount);
                // Hits are written last to first, and Deserialize uses the same descending loop
                // but appends, so hits A, B, C come back as C, B, A.
                for (int i = this.HitCount - 1; i >= 0; i--)
                {
                    // The reader takes each compressed value as an Int16, so with two bytes per
                    // value a hit takes 14 bytes. The whole message is 10 bytes plus 14 per hit,
                    // so 3 hits make 52 bytes. Positions use high precision and directions low.
                    writer.Write(Compression.CompressFloat(this.Positions[i].x, Compression.FloatPrecision.High));
                    writer.Write(Compression.CompressFloat(this.Positions[i].y, Compression.FloatPrecision.High));
                    writer.Write(Compression.CompressFloat(this.Positions[i].z, Compression.FloatPrecision.High));
                    writer.Write(Compression.CompressFloat(this.Directions[i].x, Compression.FloatPrecision.Low));
                    writer.Write(Compression.CompressFloat(this.Directions[i].y, Compression.FloatPrecision.Low));
                    writer.Write(Compression.CompressFloat(this.Directions[i].z, Compression.FloatPrecision.Low));
                    byte flags = 0;
                    // Bit 0 holds the primary flag and bit 1 the secondary flag: primary only
                    // gives 1, both give 3.
                    flags |= (byte)(this.PrimaryFlags[i] ? 1 : 0);
                    flags |= (byte)((this.SecondaryFlags[i] ? 1 : 0) << 1);
                    stream.WriteByte(flags);
                    // The target type is stored in one byte, so its value must lie within 0 to
                    // 255.
                    writer.Write((byte)(int)this.TargetTypes[i]);
                }

                // Weight goes out as an uncompressed 4-byte float; category and size each go out
                // as 16-bit values.
                writer.Write(this.Weight);
                writer.Write((short)(int)this.Descriptor.itemCategory);
                writer.Write((short)(int)this.Descriptor.itemSize);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                // The lists are appended to, not cleared, so reading into a snapshot that already
                // holds hits places the new hits after the old ones.
                this.HitCount = reader.ReadByte();
                this.ZoneCount = reader.ReadByte();
                for (int i = this.HitCount - 1; i >= 0; i--)
                {
                    global::Simulation.Hardware.Weapons.TargetType targetType;
                    UnityEngine.Vector3 position = UnityEngine.Vector3.zero;
                    UnityEngine.Vector3 direction = UnityEngine.Vector3.zero;
                    position.x = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.High);
                    position.y = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.High);
                    position.z = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.High);
                    direction.x = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.Low);
                    direction.y = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.Low);
                    direction.z = Compression.DecompressFloat(reader.ReadInt16(), Compression.FloatPrecision.Low);
                    byte flags = reader.ReadByte();
                    bool primary = (flags & 1) != 0;
                    // Decoding the flags: 2 gives only secondary, and 3 gives both flags true.
                    bool secondary = (flags >> 1 & 1) != 0;
                    targetType = (global::Simulation.Hardware.Weapons.TargetType)reader.ReadByte();
                    this.Positions.Add(position);
                    this.Directions.Add(direction);
                    this.PrimaryFlags.Add(primary);
                    this.SecondaryFlags.Add(secondary);
                    this.TargetTypes.Add(targetType);
                }

                this.Weight = reader.ReadSingle();
                this.Descriptor.itemCategory = (ItemCategory)reader.ReadInt16();
                this.Descriptor.itemSize = (ItemSize)reader.ReadInt16();
            }
        }
    }
}
