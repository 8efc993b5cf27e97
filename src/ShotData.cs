/*
 * A network shot message. Set fills its fields, Serialize packs them into bytes, and Deserialize
 * reads them back in the same fixed order. Any change to one method's order must be mirrored in
 * the other.
 */
using System.IO;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class ShotData : MessageBase
{
    public ShotData()
    {
    }

    public ShotData(byte[] data) : base(data)
    {
    }

    public void Set(int playerId, ItemDescriptor item, Vector3 position, Vector3 direction, bool isArmed, bool isHoming, float damage, TargetType targetType)
    {
        this.playerId = playerId;
        this.item = item;
        this.position = position;
        this.direction = direction;
        this.isArmed = isArmed;
        this.isHoming = isHoming;
        this.damage = damage;
        this.targetType = targetType;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // The player ID is written as a single byte, so only values 0–255 survive the
                // round trip.
                binaryWriter.Write((byte)this.playerId);
                // Position components use high precision and direction components use low
                // precision. Deserialize reads each one as an Int16.
                binaryWriter.Write(Compression.CompressFloat(this.position.x, Compression.FloatPrecision.High));
                binaryWriter.Write(Compression.CompressFloat(this.position.y, Compression.FloatPrecision.High));
                binaryWriter.Write(Compression.CompressFloat(this.position.z, Compression.FloatPrecision.High));
                binaryWriter.Write(Compression.CompressFloat(this.direction.x, Compression.FloatPrecision.Low));
                binaryWriter.Write(Compression.CompressFloat(this.direction.y, Compression.FloatPrecision.Low));
                binaryWriter.Write(Compression.CompressFloat(this.direction.z, Compression.FloatPrecision.Low));
                // Damage is written as an uncompressed 4-byte float, which matches ReadSingle.
                binaryWriter.Write(this.damage);
                // Bit 0 marks armed and bit 1 marks homing. Armed and homing together gives 3;
                // homing alone gives 2.
                byte value = 0;
                value |= (byte)((!this.isArmed) ? 0 : 1);
                value |= (byte)((!this.isHoming) ? 0 : 2);
                memoryStream.WriteByte(value);
                binaryWriter.Write((byte)this.targetType);
                // Only the item's category and size are sent, each as a 4-byte int.
                binaryWriter.Write((int)this.item.itemCategory);
                binaryWriter.Write((int)this.item.itemSize);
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
                this.playerId = (int)binaryReader.ReadByte();
                this.position.x = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.High);
                this.position.y = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.High);
                this.position.z = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.High);
                this.direction.x = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Low);
                this.direction.y = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Low);
                this.direction.z = Compression.DecompressFloat(binaryReader.ReadInt16(), Compression.FloatPrecision.Low);
                this.damage = binaryReader.ReadSingle();
                byte b = binaryReader.ReadByte();
                this.isArmed = ((b & 1) != 0);
                // Shift then mask, which reads bit 1 (mask 2) back out of the flags byte.
                this.isHoming = ((b >> 1 & 1) != 0);
                this.targetType = (TargetType)binaryReader.ReadByte();
                // Writes into the existing item instance rather than creating a new descriptor.
                this.item.itemCategory = (ItemCategory)binaryReader.ReadInt32();
                this.item.itemSize = (ItemSize)binaryReader.ReadInt32();
            }
        }
    }

    public ItemDescriptor item = new DefaultItemDescriptor(ItemCategory.NotAFunctionalItem, ItemSize.NotAWeapon);

    public int playerId;

    public Vector3 position;

    public Vector3 direction;

    public bool isHoming;

    public bool isArmed;

    public TargetType targetType;

    public float damage;
}
