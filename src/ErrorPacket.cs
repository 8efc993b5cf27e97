/*
 * Network message that carries an error code and, for the custom-string code only, a free-text
 * message. Serialize writes the code as a 32-bit integer, followed by the length-prefixed string
 * when the code is STR_ERR_CUSTOM_STRING. Deserialize reads that same layout back, so any other
 * code takes four bytes and leaves CustomMessage unchanged.
 */
using System.IO;

internal sealed class ErrorPacket : MessageBase
{
    public ErrorCode ErrorCode;
    public string CustomMessage;

    public ErrorPacket(byte[] data) : base(data)
    {
    }

    public ErrorPacket(ErrorCode errorCode)
    {
        ErrorCode = errorCode;
    }

    public ErrorPacket(string customMessage)
    {
        CustomMessage = customMessage;
        // This constructor sets the code itself, which is what makes Serialize include the text.
        ErrorCode = ErrorCode.STR_ERR_CUSTOM_STRING;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((int)ErrorCode);
                if (ErrorCode == ErrorCode.STR_ERR_CUSTOM_STRING)
                {
                    writer.Write(CustomMessage);
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                ErrorCode = (ErrorCode)reader.ReadInt32();
                if (ErrorCode == ErrorCode.STR_ERR_CUSTOM_STRING)
                {
                    CustomMessage = reader.ReadString();
                }
            }
        }
    }
}
