/// <summary>
/// Network message carrying a slot kind, row, column and level, written and read as four single
/// bytes in that order. The byte-array constructor hands its data to MessageBase.
/// </summary>
internal sealed class PlayerCubeSlotData : MessageBase {
    public CapturePointEventType slotKind;

    public int row;

    public int column;

    public int level;

    public PlayerCubeSlotData(byte[] data) : base(data) {
    }

    public PlayerCubeSlotData() {
    }

    public void SetSlot(CapturePointEventType kind, int slotRow, int slotColumn, int slotLevel) {
        slotKind = kind;
        row = slotRow;
        column = slotColumn;
        level = slotLevel;
    }

    public override byte[] Serialize() {
        byte[] result;
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream)) {
                binaryWriter.Write((byte)slotKind);
                // The casts truncate: row is written unsigned (0 to 255), and column and level
                // signed (-128 to 127). So a row of 256 writes 0, and a column of 130 reads back
                // as -126.
                binaryWriter.Write((byte)row);
                binaryWriter.Write((sbyte)column);
                binaryWriter.Write((sbyte)level);
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// Input shorter than four bytes throws EndOfStreamException, leaving the fields read before it
    /// already overwritten.
    /// </summary>
    public override void Deserialize(byte[] data) {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream)) {
                slotKind = (CapturePointEventType)binaryReader.ReadByte();
                row = binaryReader.ReadByte();
                column = binaryReader.ReadSByte();
                level = binaryReader.ReadSByte();
            }
        }
    }
}
