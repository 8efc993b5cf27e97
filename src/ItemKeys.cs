/*
 * Packs an item category and size into one int key and splits such keys back apart. The file also
 * holds a plain pair of active and locked flags.
 */
using System;

internal static class ItemKeys
{
    public static int ToItemKey(ItemCategory category, ItemSize size)
    {
        // The key is category times 100000 plus size; for example, category 3 and size 12 give
        // 300012. Size must stay below 100000 for the key to split back correctly.
        return (int)category * 100000 + (int)size;
    }

    public static int ToItemKey(this ItemDescriptor item)
    {
        return (int)item.itemCategory * 100000 + (int)item.itemSize;
    }

    public static void SplitItemKey(int key, out int category, out int size)
    {
        // Float division then truncation recovers the category, so 300012 gives 3. The remainder
        // gives the size, 12.
        category = (int)Math.Truncate((double)(key / 100000f));
        size = key % 100000;
    }

    public static void ExtractCategory(int key, out int category)
    {
        category = (int)Math.Truncate((double)(key / 100000f));
    }
}

internal sealed class FlagPair2
{
    public bool IsActive;
    public bool IsLocked;

    public FlagPair2(bool isActive, bool isLocked)
    {
        IsActive = isActive;
        IsLocked = isLocked;
    }
}
