/*
 * Drives the HUD's weapon order bar. SetOrderView supplies the view and its buttons and registers
 * with the HUD state sink. BindWeaponOrder then fills each slot from the simulation and indexes
 * the live buttons by item descriptor key, which every later update uses. Updates arrive either by
 * item, looked up by key, or by category, found by scanning the buttons. Unknown items or
 * categories are ignored. OnFrameworkDestroyed unregisters from the state sink.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Services.Simulation;
using Simulation;
using Svelto.Context;
using Svelto.IoC;

internal sealed class WeaponOrderHud : IGameTimerPresenter, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ItemSpriteCatalog _itemIcons;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IStateSink _hud;

	private HUDWeaponOrder _weaponOrder;

	private WeaponOrderButton[] _buttons;

	/// <summary>
	/// Holds only buttons that received a non-zero key. Destroyed slots stay in _buttons but never
	/// get here.
	/// </summary>
	private readonly Dictionary<int, WeaponOrderButton> _buttonsByKey = new Dictionary<int, WeaponOrderButton>();

	[Inject]
	internal ItemSpriteCatalog ItemIcons
	{
		private get
		{
			return _itemIcons;
		}
		set
		{
			_itemIcons = value;
		}
	}

	[Inject]
	internal IStateSink Hud
	{
		private get
		{
			return _hud;
		}
		set
		{
			_hud = value;
		}
	}

	/// <summary>
	/// Must run before BindWeaponOrder, which reads _buttons and _weaponOrder.
	/// </summary>
	public void SetOrderView(HUDWeaponOrder a)
	{
		_weaponOrder = a;
		_buttons = a.buttons;
		Hud.AddStateListener(this);
	}

	public void BindWeaponOrder(WeaponOrderSimulation a)
	{
		for (int i = 0; i < _buttons.Length; i++)
		{
			WeaponOrderButton weaponOrderButton = _buttons[i];
			int itemDescriptorKeyByIndex = a.GetItemDescriptorKeyByIndex(i);
			// Key 0 marks an empty slot; its button is destroyed and left out of the lookup.
			if (itemDescriptorKeyByIndex == 0)
			{
				NGUITools.Destroy(weaponOrderButton.gameObject);
				continue;
			}
			weaponOrderButton.itemDescriptorKey = itemDescriptorKeyByIndex;
			// Hotkey labels are 1-based slot numbers, so slot index 0 shows 1.
			weaponOrderButton.hotkeyLabel.text = (i + 1).ToString();
			weaponOrderButton.weaponUISprite.spriteName = ItemIcons.GetSpriteName(itemDescriptorKeyByIndex);
			// Add throws if two slots carry the same key.
			_buttonsByKey.Add(itemDescriptorKeyByIndex, weaponOrderButton);
		}
		_weaponOrder.SetActive(true);
	}

	/// <summary>
	/// Every button is deselected except the one whose key matches. A key with no button deselects
	/// them all.
	/// </summary>
	public void SelectButtonByKey(int a)
	{
		Dictionary<int, WeaponOrderButton>.Enumerator enumerator = _buttonsByKey.GetEnumerator();
		while (enumerator.MoveNext())
		{
			WeaponOrderButton value = enumerator.Current.Value;
			value.ShowSelected(value.itemDescriptorKey == a);
		}
	}

	public void ShowSelectedForCategory(ItemCategory a, bool b)
	{
		WeaponOrderButton weaponOrderButton = FindButton(a);
		if (weaponOrderButton != null)
		{
			weaponOrderButton.ShowSelected(b);
		}
	}

	public void StartCooldownForCategory(ItemCategory a, float b)
	{
		WeaponOrderButton weaponOrderButton = FindButton(a);
		if (weaponOrderButton != null)
		{
			weaponOrderButton.StartCooldown(b);
		}
	}

	public void SetTimeForCategory(ItemCategory a, float b)
	{
		WeaponOrderButton weaponOrderButton = FindButton(a);
		if (weaponOrderButton != null)
		{
			weaponOrderButton.SetTime(b);
		}
	}

	public void ResetCooldownForCategory(ItemCategory a)
	{
		WeaponOrderButton weaponOrderButton = FindButton(a);
		if (weaponOrderButton != null)
		{
			weaponOrderButton.ResetCooldown();
		}
	}

	public void PlayNotEnoughPowerForCategory(ItemCategory a)
	{
		WeaponOrderButton weaponOrderButton = FindButton(a);
		if (weaponOrderButton != null)
		{
			weaponOrderButton.PlayNotEnoughPowerAnimation();
		}
	}

	public void StartCooldownForItem(ItemDescriptor a, float b)
	{
		int key = ItemKeys.ToItemKey(a);
		if (_buttonsByKey.ContainsKey(key))
		{
			WeaponOrderButton weaponOrderButton = _buttonsByKey[key];
			weaponOrderButton.StartCooldown(b);
		}
	}

	public void SetTimeForItem(ItemDescriptor a, float b)
	{
		if (_buttonsByKey.TryGetValue(ItemKeys.ToItemKey(a), out var value))
		{
			value.SetTime(b);
		}
	}

	public void ResetCooldownForItem(ItemDescriptor a)
	{
		int key = ItemKeys.ToItemKey(a);
		if (_buttonsByKey.ContainsKey(key))
		{
			WeaponOrderButton weaponOrderButton = _buttonsByKey[key];
			weaponOrderButton.ResetCooldown();
		}
	}

	public void PlayNotEnoughPowerForItem(ItemDescriptor a)
	{
		int key = ItemKeys.ToItemKey(a);
		if (_buttonsByKey.ContainsKey(key))
		{
			WeaponOrderButton weaponOrderButton = _buttonsByKey[key];
			weaponOrderButton.PlayNotEnoughPowerAnimation();
		}
	}

	public void ShowDestroyedForItem(ItemDescriptor a)
	{
		int key = ItemKeys.ToItemKey(a);
		if (_buttonsByKey.TryGetValue(key, out var value))
		{
			value.ShowDestroyed();
		}
	}

	public void ShowActiveForItem(ItemDescriptor a)
	{
		int key = ItemKeys.ToItemKey(a);
		if (_buttonsByKey.TryGetValue(key, out var value))
		{
			value.ShowActive();
		}
	}

	public void ShowAllActive()
	{
		Dictionary<int, WeaponOrderButton>.Enumerator enumerator = _buttonsByKey.GetEnumerator();
		while (enumerator.MoveNext())
		{
			WeaponOrderButton value = enumerator.Current.Value;
			value.ShowActive();
		}
	}

	public void ResetAllAlpha()
	{
		Dictionary<int, WeaponOrderButton>.Enumerator enumerator = _buttonsByKey.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Value.ResetAlpha();
		}
	}

	/// <summary>
	/// Linear scan that returns the first button in dictionary order whose category matches, or
	/// null. If several buttons share a category, only that one is updated.
	/// </summary>
	private WeaponOrderButton FindButton(ItemCategory a)
	{
		Dictionary<int, WeaponOrderButton>.Enumerator enumerator = _buttonsByKey.GetEnumerator();
		while (enumerator.MoveNext())
		{
			WeaponOrderButton value = enumerator.Current.Value;
			if (value.itemCategoryInt == (int)a)
			{
				return value;
			}
		}
		return null;
	}

	public void SetStyle(ScreenLayer a)
	{
		_weaponOrder.SetStyle(a);
	}

	/// <summary>
	/// Pairs with the registration in SetOrderView.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		Hud.RemoveStateListener(this);
	}
}
