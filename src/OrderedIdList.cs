using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// The order in which the garage lists its slots: the ids that the server keeps, in its order,
/// then any slot that it does not know yet, in id order. A rebuild hands the garage's row of slots
/// the robots in that order, with the selected one and the price of a new slot, and tells the
/// listeners that the list changed.
/// </summary>
internal sealed class OrderedIdList
{
	private readonly List<uint> _ids = new List<uint>();
	private Action _changed = delegate { };

	[Inject]
	internal GarageSlotController2 Row { private get; set; }

	public void AddChangedListener(Action listener)
	{
		_changed += listener;
	}

	public void RemoveChangedListener(Action listener)
	{
		_changed -= listener;
	}

	public void SetOrderedIds(IEnumerable<int> ids)
	{
		_ids.Clear();
		foreach (int id in ids)
			_ids.Add((uint)id);
	}

	public void RemoveId(uint id)
	{
		_ids.Remove(id);
	}

	public void Rebuild(Dictionary<int, ItemData2> slots, uint currentSlotId, uint slotCost)
	{
		_ids.RemoveAll(id => !slots.ContainsKey((int)id));
		List<int> added = new List<int>();
		foreach (int id in slots.Keys)
			if (!_ids.Contains((uint)id))
				added.Add(id);
		added.Sort();
		foreach (int id in added)
			_ids.Add((uint)id);
		FasterList<ItemData2> loadouts = new FasterList<ItemData2>();
		foreach (uint id in _ids)
			loadouts.Add(slots[(int)id]);
		Row.SetSlots(loadouts, currentSlotId, slotCost);
		_changed();
	}
}
