/*
 * Keeps a per-machine weapon order of at most MAX_WEAPON_CATEGORY_PER_MACHINE slots, with 0
 * marking an empty slot. Weapons past the limit wait in overflowWeapons, and a slot emptied
 * through TrySetWeapon or ClearWeapon is refilled from the end of that list.
 */
using System;
using Services;
using Svelto.DataStructures;

internal sealed class MachineWeaponOrder : WeaponOrder
{
	public MachineWeaponOrder(int[] order) : base(order)
	{
		if (this._order.Count > WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE)
		{
			// Walking from the end stores the extras in reverse: with a limit of 3, order
			// a,b,c,d,e leaves a,b,c and overflow e,d, so the first refill takes d.
			for (int i = this._order.Count - 1; i >= WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE; i--)
			{
				this.overflowWeapons.Add(this._order[i]);
				this._order.RemoveAt(i);
			}
		}
	}

	public bool TrySetWeapon(int slot, int weapon)
	{
		// Setting beyond the end grows the list with zeros first, even if the weapon is then
		// refused; slot 5 with 3 entries resizes to 6 and zeroes indices 3 to 5.
		if (slot >= this._order.Count)
		{
			int count = this._order.Count;
			this._order.Resize(slot + 1);
			for (int i = count; i < this._order.Count; i++)
			{
				this._order[i] = 0;
			}
		}
		if (weapon != 0)
		{
			// A weapon already reported by Contains is refused, and the method returns false.
			if (!this.Contains(weapon))
			{
				this._order[slot] = weapon;
				return true;
			}
		}
		else
		{
			this.RefillSlot(slot);
			return true;
		}
		return false;
	}

	public void ClearWeapon(int weapon)
	{
		int num = this._order.IndexOf(weapon);
		if (num > -1)
		{
			this.RefillSlot(num);
		}
		else
		{
			// A weapon that is in no slot is dropped from the overflow list instead, if it is
			// there.
			this.overflowWeapons.Remove(weapon);
		}
	}

	private void RefillSlot(int slot)
	{
		int num = 0;
		if (this.overflowWeapons.Count > 0)
		{
			num = this.overflowWeapons[this.overflowWeapons.Count - 1];
			this.overflowWeapons.RemoveAt(this.overflowWeapons.Count - 1);
		}
		this._order[slot] = num;
	}

	private FasterList<int> overflowWeapons = new FasterList<int>();
}
