/*
 * Serializes one int in the four-byte little-endian form that BinaryWriter produces, and reads it
 * back with BinaryReader.
 */
using System.IO;

internal sealed class IntValueSerializer : MessageBase {
    public int Value;

    public IntValueSerializer(byte[] bytes) : base(bytes) { }

    public IntValueSerializer(int value) {
        this.Value = value;
    }

    public override byte[] Serialize() {
        byte[] result;
        using (var memoryStream = new MemoryStream()) {
            using (var binaryWriter = new BinaryWriter(memoryStream)) {
                binaryWriter.Write(this.Value);
                result = memoryStream.ToArray();
            }
        }

        return result;
    }

    /// <summary>
    /// Reads only the first four bytes. Extra bytes are ignored, and fewer than four make ReadInt32
    /// throw EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] bytes) {
        using (var memoryStream = new MemoryStream(bytes)) {
            using (var binaryReader = new BinaryReader(memoryStream)) {
                this.Value = binaryReader.ReadInt32();
            }
        }
    }
}
