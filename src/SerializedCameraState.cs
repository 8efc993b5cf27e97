/*
 * Camera lock flag, mode and index as a three-byte message: the bool, then Mode and Index each
 * cast to one byte. Deserialize reads them in the same order.
 */
using System.IO;

internal sealed class SerializedCameraState : MessageBase
{
    public bool IsLocked;
    public int Mode;
    public int Index;

    public SerializedCameraState()
    {
    }

    public SerializedCameraState(byte[] data) : base(data)
    {
    }

    public void SetValues(bool isLocked, int mode, int index)
    {
        IsLocked = isLocked;
        Mode = mode;
        Index = index;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(IsLocked);
            writer.Write((byte)Mode);
            // Only 0..255 round-trip for Mode and Index; for example, 300 comes back as 44.
            writer.Write((byte)Index);
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            IsLocked = reader.ReadBoolean();
            Mode = reader.ReadByte();
            Index = reader.ReadByte();
        }
    }
}
