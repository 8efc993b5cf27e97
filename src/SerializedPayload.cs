/*
 * Wraps a byte array and writes it as a 32-bit length prefix followed by that many bytes;
 * Deserialize reads the same layout back. Serialize writes only the first payloadLength bytes, so
 * a longer buffer is trimmed on output.
 */
using System.IO;

internal sealed class SerializedPayload : MessageBase
{
    private byte[] payload;

    private int payloadLength;

    public SerializedPayload(byte[] data) : base(data)
    {
    }

    public SerializedPayload(byte[] data, int dataLength)
    {
        this.payloadLength = dataLength;
        this.SetPayload(data);
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    private void SetPayload(byte[] data)
    {
        this.payload = data;
    }

    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write(this.payloadLength);
                // Throws if payloadLength exceeds the array length.
                binaryWriter.Write(this.GetPayload(), 0, this.payloadLength);
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.payloadLength = binaryReader.ReadInt32();
                // ReadBytes returns fewer bytes than requested when the data ends early, so the
                // payload can end up shorter than payloadLength.
                this.SetPayload(binaryReader.ReadBytes(this.payloadLength));
            }
        }
    }
}
