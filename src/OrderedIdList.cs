using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The order in which the garage lists its slots: the ids that the server keeps, in its order,
/// then any slot that it does not know yet, in id order. A rebuild lays the slots out in the
/// garage's row in that order and tells the listeners that the list changed; a slot moved left or
/// right is sent to the server in its new order.
/// </summary>
internal sealed class OrderedIdList
{
	private readonly List<uint> _ids = new List<uint>();
	private Dictionary<int, ItemData2> _slots = new Dictionary<int, ItemData2>();
	private Action _changed = delegate { };

	[Inject]
	internal GarageSlotController2 GarageSlots { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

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
		_slots = slots;
		_ids.RemoveAll(id => !slots.ContainsKey((int)id));
		List<int> added = new List<int>();
		foreach (int id in slots.Keys)
			if (!_ids.Contains((uint)id))
				added.Add(id);
		added.Sort();
		foreach (int id in added)
			_ids.Add((uint)id);
		GarageSlots.SetSlots(GetOrderedSlots(), currentSlotId, slotCost);
		_changed();
	}

	/// <summary>
	/// Moves the slot one place to the left (step -1) or to the right (step 1); at either end of
	/// the row nothing moves and nothing is sent.
	/// </summary>
	public void MoveSlot(uint slotId, int step)
	{
		int index = _ids.IndexOf(slotId);
		int other = index + step;
		if (index < 0 || other < 0 || other >= _ids.Count)
			return;
		_ids[index] = _ids[other];
		_ids[other] = slotId;
		FasterList<int> order = new FasterList<int>();
		foreach (uint id in _ids)
			order.Add((int)id);
		RequestFactory.Create<IDeckRequest, IdListHolder>(new IdListHolder(order)).Execute();
		GarageSlots.ReplaceSlots(GetOrderedSlots(), slotId);
	}

	private FasterList<ItemData2> GetOrderedSlots()
	{
		FasterList<ItemData2> ordered = new FasterList<ItemData2>();
		foreach (uint id in _ids)
			ordered.Add(_slots[(int)id]);
		return ordered;
	}
}
