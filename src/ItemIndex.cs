/*
 * Keeps CubeOrientationData items in insertion order in a list and also in a dictionary keyed by
 * Position, so there is at most one item per position and lookups work by index or by position.
 * Every add and remove touches both collections to keep them in step.
 */
using System.Collections.Generic;
using Svelto.DataStructures;


internal sealed class ItemIndex
{
	private FasterList<CubeOrientationData> items;

	private Dictionary<Byte3, CubeOrientationData> itemsByPosition;

	public ItemIndex()
	{
		items = new FasterList<CubeOrientationData>();
		itemsByPosition = new Dictionary<Byte3, CubeOrientationData>();
	}

	public int GetCount()
	{
		return items.Count;
	}

	public FasterReadOnlyList<CubeOrientationData> GetReadOnlyItems()
	{
		return items.AsReadOnly();
	}

	public CubeOrientationData this[int index]
	{
		get
		{
			return items[index];
		}
	}

	public CubeOrientationData this[Byte3 position]
	{
		get
		{
			return itemsByPosition[position];
		}
	}

	public bool TryAdd(CubeOrientationData item)
	{
		if (itemsByPosition.ContainsKey(item.Position))
		{
			return false;
		}

		items.Add(item);
		itemsByPosition.Add(item.Position, item);
		return true;
	}

	public void Remove(CubeOrientationData item)
	{
		items.Remove(item);
		itemsByPosition.Remove(item.Position);
	}

	public void RemoveAt(int index)
	{
		// The position is read before the list removal, because afterwards index would point at
		// another item or past the end.
		itemsByPosition.Remove(items[index].Position);
		items.RemoveAt(index);
	}

	public bool ContainsKey(Byte3 position)
	{
		return itemsByPosition.ContainsKey(position);
	}
}
