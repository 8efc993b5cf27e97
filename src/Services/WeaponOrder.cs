using Svelto.DataStructures;

namespace Services
{
	/// <summary>
	/// The weapons of a machine in the order of its weapon slots, each by its item key; 0 marks an
	/// empty slot.
	/// </summary>
	public abstract class WeaponOrder
	{
		public const int MAX_WEAPON_CATEGORY_PER_MACHINE = 5;

		protected readonly FasterList<int> _order;

		protected WeaponOrder(int[] order)
		{
			_order = new FasterList<int>(order);
		}

		public int Count()
		{
			return _order.Count;
		}

		/// <summary>
		/// The index must be that of a slot of the order.
		/// </summary>
		public int GetItemDescriptorKeyByIndex(int index)
		{
			return _order[index];
		}

		public int GetFirstItemDescriptorKey()
		{
			return _order.Count > 0 ? _order[0] : 0;
		}

		public bool Contains(int itemDescriptorKey)
		{
			return _order.Contains(itemDescriptorKey);
		}

		public void Clear()
		{
			_order.Clear();
		}

		public int[] Serialise()
		{
			return _order.ToArray();
		}

		/// <summary>
		/// The category of each weapon in the order; empty slots are left out.
		/// </summary>
		public FasterList<ItemCategory> GetItemCategories()
		{
			FasterList<ItemCategory> categories = new FasterList<ItemCategory>();
			for (int i = 0; i < _order.Count; i++)
			{
				int category;
				if (_order[i] != 0)
				{
					ItemKeys.ExtractCategory(_order[i], out category);
					categories.Add((ItemCategory)category);
				}
			}
			return categories;
		}
	}
}
