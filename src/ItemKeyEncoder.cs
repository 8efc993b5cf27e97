/*
 * Packs an item id, category and size into one int, giving category and size eleven bits each.
 */
using UnityEngine;
using Svelto.ECS;

internal static class ItemKeyEncoder
{
	public static int PackItemKey(int itemId, ItemDescriptor descriptor){
		int category = (int)descriptor.itemCategory;
		int size = (int)descriptor.itemSize;
		int key = itemId;
		key = (key << 11) | category;
		// Example: id 3, category 2, size 1 gives (3<<11|2)<<11|1 = 12587009; only the id's low
		// ten bits survive.
		return (key << 11) | size;
	}
}
