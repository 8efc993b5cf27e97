/// <summary>
/// Decodes a little-endian binary blob into crate definitions. Per crate it reads a length-prefixed
/// name, a category byte, a source byte, a flag, a byte-counted table of int keys to strings, and
/// two byte-counted cube lists whose entries are added through acae, the first list with false and
/// the second with true.
/// </summary>
internal sealed class CrateListSerializer {
    public static System.Collections.Generic.List<CrateDefinition> DeserializeCrates(byte[] data) {
        System.Collections.Generic.List<CrateDefinition> crates;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
                // The crate count is a signed short, so there can be at most 32767 crates, and a
                // negative count makes the List capacity constructor throw
                // ArgumentOutOfRangeException.
                short crateCount = reader.ReadInt16();
                crates = new System.Collections.Generic.List<CrateDefinition>(crateCount);
                for (int crateIndex = 0; crateIndex < crateCount; crateIndex++) {
                    string crateName = reader.ReadString();
                    Loot.CrateCategory category = (Loot.CrateCategory)reader.ReadByte();
                    Loot.CrateSource source = (Loot.CrateSource)reader.ReadByte();
                    bool flag = reader.ReadBoolean();
                    int entryCount = reader.ReadByte();
                    System.Collections.Generic.Dictionary<int, string> entries = new System.Collections.Generic.Dictionary<int, string>();
                    for (int entryIndex = 0; entryIndex < entryCount; entryIndex++) {
                        int entryKey = reader.ReadInt32();
                        string entryValue = reader.ReadString();
                        // Indexer assignment means a repeated key keeps the string read last
                        // instead of throwing.
                        entries[entryKey] = entryValue;
                    }
                    CrateDefinition crate = new CrateDefinition(crateName, category, source, flag, entries);
                    byte cubeCount = reader.ReadByte();
                    for (int cubeIndex = 0; cubeIndex < cubeCount; cubeIndex++) {
                        uint cubeId = reader.ReadUInt32();
                        ushort amount = reader.ReadUInt16();
                        Loot.CubeRarity rarity = (Loot.CubeRarity)reader.ReadByte();
                        crate.acae(cubeId, amount, rarity, false);
                    }
                    // The second list's count byte comes straight after the first list. Each cube
                    // entry is 7 bytes: a 4-byte id, a 2-byte amount and a 1-byte rarity.
                    cubeCount = reader.ReadByte();
                    for (int cubeIndex = 0; cubeIndex < cubeCount; cubeIndex++) {
                        uint cubeId = reader.ReadUInt32();
                        ushort amount = reader.ReadUInt16();
                        Loot.CubeRarity rarity = (Loot.CubeRarity)reader.ReadByte();
                        crate.acae(cubeId, amount, rarity, true);
                    }
                    crates.Add(crate);
                }
            }
        }
        return crates;
    }
}
