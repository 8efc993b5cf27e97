/*
 * Carries one small integer as a message payload: Serialize writes it as a single byte, and
 * Deserialize reads that byte back into the int field.
 */
using System;
using System.IO;

internal sealed class ByteValueMessage : MessageBase
{
    private int _value;

    public ByteValueMessage(int value)
    {
        SetValue(value);
    }

    public ByteValueMessage(byte[] data) : base(data)
    {
    }

    public int GetValue()
    {
        return _value;
    }

    private void SetValue(int value)
    {
        _value = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Convert.ToByte throws OverflowException for values outside 0 to 255, so only that
            // range can be serialized; 300, for example, fails rather than wrapping.
            writer.Write(Convert.ToByte(GetValue()));
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            SetValue(Convert.ToInt32(reader.ReadByte()));
        }
    }
}
