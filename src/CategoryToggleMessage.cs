/*
 * Carries an on/off flag, two small indices and an item category as a fixed 7-byte payload. Set
 * fills the fields and returns the same instance for chaining. Serialize writes the fields in
 * order and Deserialize reads them back in that same order, so the two methods must always change
 * together.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class CategoryToggleMessage : MessageBase {
    public bool isEnabled;
    public int firstIndex;
    public int secondIndex;
    public ItemCategory category;
    public CategoryToggleMessage() {
    }
    public CategoryToggleMessage(byte[] data) : base(data) {
    }
    public CategoryToggleMessage Set(bool enabled, int first, int second, ItemCategory itemCategory) {
        isEnabled = enabled;
        firstIndex = first;
        secondIndex = second;
        category = itemCategory;
        return this;
    }
    public override byte[] Serialize() {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream)) {
                binaryWriter.Write(isEnabled);
                // The explicit cast keeps only the low 8 bits in an unchecked context, so an index
                // of 300 is written as 44. Only values 0 to 255 survive the round trip.
                binaryWriter.Write((byte)firstIndex);
                binaryWriter.Write((byte)secondIndex);
                binaryWriter.Write((int)category);
                return memoryStream.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] data) {
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(input)) {
                isEnabled = binaryReader.ReadBoolean();
                // ReadByte yields 0 to 255, so a deserialized index is never negative.
                firstIndex = (int)binaryReader.ReadByte();
                secondIndex = (int)binaryReader.ReadByte();
                category = (ItemCategory)binaryReader.ReadInt32();
            }
        }
    }
}
