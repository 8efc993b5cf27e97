/*
 * Counts which players hold each item, keyed by item and then by player ID, and reports the holder
 * count after each change.
 */
using System.Collections.Generic;
using Mayhem;

internal sealed class ItemCountRegistry
{
	private Dictionary<ItemDescriptor, Dictionary<int, PlayerNode7>> holders = new Dictionary<ItemDescriptor, Dictionary<int, PlayerNode7>>();

	public int Register(ItemDescriptor item, int playerId, PlayerNode7 node)
	{
		if (holders.ContainsKey(item))
		{
			// A repeat registration keeps the first node and doesn't raise the count: A, B, then A
			// again returns 1, 2, 2.
			if (!holders[item].ContainsKey(playerId))
			{
				holders[item].Add(playerId, node);
			}
		}
		else
		{
			Dictionary<int, PlayerNode7> dictionary = new Dictionary<int, PlayerNode7>();
			dictionary.Add(playerId, node);
			holders.Add(item, dictionary);
		}
		return holders[item].Count;
	}

	public int Unregister(ItemDescriptor item, int playerId)
	{
		Dictionary<int, PlayerNode7> value;
		// Unknown items give 0, and emptied inner maps stay in place.
		if (holders.TryGetValue(item, out value))
		{
			value.Remove(playerId);
			return value.Count;
		}
		return 0;
	}
}
