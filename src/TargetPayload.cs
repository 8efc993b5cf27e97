/*
 * Holds a command that raises an item-removed event for a slot, and a network message that carries
 * blocks of one type hit between two target types. The message has a fixed binary layout that
 * Serialize writes and Deserialize reads.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;



using System.Collections.Generic;
using System.IO;

sealed class ApplyTargetCommand : IDispatchableCommandWithDependency
{
    /// <summary>
    /// Inject must run before Execute, because Execute reads the data Inject stores.
    /// </summary>
    [Inject]
    internal InventoryEvents TargetRouter
    {
        private get; set;
    }

    private ItemSlotData m_saveCubesStringListCommandData;

    public IDispatchableCommand Inject(object data)
    {
        // Data of any other type leaves the field null; returning this lets the call chain
        // straight into Execute.
        m_saveCubesStringListCommandData = data as ItemSlotData;

        return this;
    }

    public void Execute()
    {
        TargetRouter.RaiseItemRemoved(m_saveCubesStringListCommandData.SlotIndex, m_saveCubesStringListCommandData.Item);
    }
}

sealed class TargetPayload : MessageBase
{
    public int blockType;
    public List<CubeSegment> blocks;
    public Simulation.Hardware.Weapons.TargetType shooterTargetType;
    public Simulation.Hardware.Weapons.TargetType victimTargetType;

    public TargetPayload(byte[] buf) : base(buf)
    {
    }

    public TargetPayload(int blockType, List<CubeSegment> blocks, Simulation.Hardware.Weapons.TargetType shooterTargetType, Simulation.Hardware.Weapons.TargetType victimTargetType)
    {
        this.blockType = blockType;
        // The list is stored by reference, so later changes by the caller show up in the payload.
        this.blocks = blocks;
        this.shooterTargetType = shooterTargetType;
        this.victimTargetType = victimTargetType;
    }

    /// <summary>
    /// The parameterless constructor pairs with Assign so that one instance can be filled again for
    /// each send.
    /// </summary>
    public TargetPayload()
    {
    }

    public void Assign(int blockType, List<CubeSegment> blocks, Simulation.Hardware.Weapons.TargetType shooterTargetType, Simulation.Hardware.Weapons.TargetType victimTargetType)
    {
        this.blockType = blockType;
        this.blocks = blocks;
        this.shooterTargetType = shooterTargetType;
        this.victimTargetType = victimTargetType;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // The header is three single bytes, so values above 255 keep only their low 8
                // bits; a blockType of 300 is sent as 44.
                binaryWriter.Write((byte)this.blockType);
                binaryWriter.Write((byte)this.shooterTargetType);
                binaryWriter.Write((byte)this.victimTargetType);
                // A block count above 65535 wraps; for example, 65536 blocks send a count of 0 and
                // no blocks.
                ushort num = (ushort)this.blocks.Count;
                binaryWriter.Write(num);
                for (int i = 0; i < (int)num; i++)
                {
                    CubeSegment bullet = this.blocks[i];
                    // The order x, y, z, value must match the reads in Deserialize.
                    binaryWriter.Write(bullet.gridPosition.x);
                    binaryWriter.Write(bullet.gridPosition.y);
                    binaryWriter.Write(bullet.gridPosition.z);
                    binaryWriter.Write(bullet.value);
                }
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh list means that reusing an instance never keeps blocks from an earlier message.
        this.blocks = new List<CubeSegment>();
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.blockType = (int)binaryReader.ReadByte();
                this.shooterTargetType = (Simulation.Hardware.Weapons.TargetType)binaryReader.ReadByte();
                this.victimTargetType = (Simulation.Hardware.Weapons.TargetType)binaryReader.ReadByte();
                // The reader takes 5 header bytes, then 7 bytes per block (three coordinate bytes
                // and a 4-byte value), so two blocks use 19 bytes.
                ushort num = binaryReader.ReadUInt16();
                for (int i = 0; i < (int)num; i++)
                {
                    CubeSegment segment;
                    segment = new CubeSegment();
                    
                    // The wire format stores the block type once, so every segment takes the
                    // payload's type.
                    segment.cubeType = this.blockType;
                    segment.gridPosition.x = binaryReader.ReadByte();
                    segment.gridPosition.y = binaryReader.ReadByte();
                    segment.gridPosition.z = binaryReader.ReadByte();
                    segment.value = binaryReader.ReadInt32();
                    this.blocks.Add(segment);
                }
            }
        }
    }
}
