/*
 * Decodes two byte arrays, each a 32-bit count followed by that many player profiles, into primary
 * and secondary lists of item states. Each array is read through its own stream in the same way.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class ListResult {
    public System.Collections.Generic.List<CommunityItemState> primaryItems;
    public System.Collections.Generic.List<CommunityItemState> secondaryItems;
    public ListResult(byte[] primaryData, byte[] secondaryData) {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(primaryData)) {
            using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream)) {
                // An empty array throws EndOfStreamException here, and a count of 0 or less yields
                // an empty list.
                int i = binaryReader.ReadInt32();
                primaryItems = new System.Collections.Generic.List<CommunityItemState>(InitialCapacity(i, memoryStream));
                for (int j = 0; j < i; j++) {
                    PlayerProfileData profile = new PlayerProfileData(binaryReader);
                    primaryItems.Add(new CommunityItemState(profile));
                }
            }
        }
        using (System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream(secondaryData)) {
            using (System.IO.BinaryReader binaryReader2 = new System.IO.BinaryReader(memoryStream2)) {
                int k = binaryReader2.ReadInt32();
                secondaryItems = new System.Collections.Generic.List<CommunityItemState>(InitialCapacity(k, memoryStream2));
                for (int l = 0; l < k; l++) {
                    PlayerProfileData profile2 = new PlayerProfileData(binaryReader2);
                    secondaryItems.Add(new CommunityItemState(profile2));
                }
            }
        }
    }
    /// <summary>
    /// Caps the starting capacity at the bytes left, so a huge count does not preallocate beyond
    /// the data. Example: a count of 1,000,000 with 200 bytes remaining gives 200, and a count of
    /// -5 gives 0. The capacity only sizes the list: the loop still attempts count entries.
    /// </summary>
    private static int InitialCapacity(int count, System.IO.Stream stream) {
        long remaining = stream.Length - stream.Position;
        if (count <= 0 || remaining <= 0) {
            return 0;
        }
        return (int)System.Math.Min((long)count, remaining);
    }
}
