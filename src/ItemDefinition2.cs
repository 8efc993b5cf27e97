/*
 * Holds one item's stats and picks its ItemDescriptor from the item type and category. The
 * constructor writes every field through a private setter and then runs the descriptor switch. All
 * setters are private and only the constructor calls them, so the values stay fixed once the
 * object is built. Readers use the public getter methods, which return the stored fields directly.
 * When the properties dictionary is given, it is exposed only as a ReadOnlyDictionary.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class ItemDefinition2
{
	private uint weight;

	private int durability;

	private float mass;

	private ItemCategory category;

	private uint price;

	private bool isStackable;

	private bool isCompound;

	private string displayName;

	/// <summary>
	/// Stays null when the constructor receives a null dictionary, so callers of Properties() must
	/// handle null.
	/// </summary>
	private ReadOnlyDictionary<string, object> properties;

	private SpecialCubesKind specialKind;

	/// <summary>
	/// Stays null for any ItemType that the constructor's switch has no case for.
	/// </summary>
	private ItemDescriptor descriptor;

	private ItemSize size;

	private int slots;

	private uint value;

	private BuildVisibility visibility;

	private bool isPlaceable;

	private ItemType itemType;

	/// <summary>
	/// ItemType, Category and Size are all set before the switch, because the switch reads them
	/// through their getters to pick and build the descriptor.
	/// </summary>
	public ItemDefinition2(uint weight, int durability, float mass, ItemCategory category, uint price, bool isCompound, Dictionary<string, object> properties, string displayName, SpecialCubesKind specialKind, ItemSize size, int slots, bool isStackable, uint value, BuildVisibility visibility, bool isPlaceable, ItemType itemType)
	{
		SetWeight(weight);
		SetDurability(durability);
		SetMass(mass);
		SetCategory(category);
		SetPrice(price);
		SetIsStackable(isStackable);
		SetIsCompound(isCompound);
		SetSlots(slots);
		SetValue(value);
		SetVisibility(visibility);
		SetIsPlaceable(isPlaceable);
		SetItemType(itemType);
		// A null dictionary is allowed and is simply not wrapped.
		if (properties != null)
		{
			SetProperties(new ReadOnlyDictionary<string, object>(properties));
		}
		SetDisplayName(displayName);
		SetSpecialKind(specialKind);
		SetSize(size);
		switch (ItemType())
		{
		case global::ItemType.Module:
			// Every module category shares one descriptor class, built from only the category and
			// the size.
			SetDescriptor(new DefaultModuleItemDescriptor(Category(), Size()));
			break;
		case global::ItemType.Weapon:
			// Among weapons only Chaingun has its own descriptor, and every other weapon category
			// uses DefaultItemDescriptor.
			if (Category() == ItemCategory.Chaingun)
			{
				SetDescriptor(new ChaingunItemDescriptor(Category(), Size()));
			}
			else
			{
				SetDescriptor(new DefaultItemDescriptor(Category(), Size()));
			}
			break;
		case global::ItemType.Movement:
			// Each listed movement category maps to its own descriptor class, with Wing and Rudder
			// sharing one. Unlisted movement categories fall back to
			// DefaultMovementItemDescriptor.
			if (Category() == ItemCategory.Wing || Category() == ItemCategory.Rudder)
			{
				SetDescriptor(new AerofoilItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.Wheel)
			{
				SetDescriptor(new WheelItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.Ski)
			{
				SetDescriptor(new SkiItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.HoverBlade)
			{
				SetDescriptor(new HoverBladeItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.TankTrack)
			{
				SetDescriptor(new TankTrackItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.RotorBlade)
			{
				SetDescriptor(new dll(Category(), Size()));
			}
			else if (Category() == ItemCategory.Propeller)
			{
				SetDescriptor(new PropellerItemDescriptor(Category(), Size()));
			}
			else if (Category() == ItemCategory.Thruster)
			{
				SetDescriptor(new ThrusterItemDescriptor(Category(), Size()));
			}
			else
			{
				SetDescriptor(new DefaultMovementItemDescriptor(Category(), Size()));
			}
			break;
		// Cosmetic items all share one descriptor class regardless of category.
		case global::ItemType.Cosmetic:
			SetDescriptor(new CosmeticItemDescriptor(Category(), Size()));
			break;
		}
	}

	public uint Weight()
	{
		return weight;
	}

	private void SetWeight(uint newValue)
	{
		weight = newValue;
	}

	public int Durability()
	{
		return durability;
	}

	private void SetDurability(int newValue)
	{
		durability = newValue;
	}

	public float Mass()
	{
		return mass;
	}

	private void SetMass(float newValue)
	{
		mass = newValue;
	}

	public ItemCategory Category()
	{
		return category;
	}

	private void SetCategory(ItemCategory newValue)
	{
		category = newValue;
	}

	public uint Price()
	{
		return price;
	}

	private void SetPrice(uint newValue)
	{
		price = newValue;
	}

	public bool IsStackable()
	{
		return isStackable;
	}

	private void SetIsStackable(bool newValue)
	{
		isStackable = newValue;
	}

	public bool IsCompound()
	{
		return isCompound;
	}

	private void SetIsCompound(bool newValue)
	{
		isCompound = newValue;
	}

	public string DisplayName()
	{
		return displayName;
	}

	private void SetDisplayName(string newValue)
	{
		displayName = newValue;
	}

	public ReadOnlyDictionary<string, object> Properties()
	{
		return properties;
	}

	private void SetProperties(ReadOnlyDictionary<string, object> newValue)
	{
		properties = newValue;
	}

	public SpecialCubesKind SpecialKind()
	{
		return specialKind;
	}

	private void SetSpecialKind(SpecialCubesKind newValue)
	{
		specialKind = newValue;
	}

	public ItemDescriptor Descriptor()
	{
		return descriptor;
	}

	private void SetDescriptor(ItemDescriptor newValue)
	{
		descriptor = newValue;
	}

	public ItemSize Size()
	{
		return size;
	}

	private void SetSize(ItemSize newValue)
	{
		size = newValue;
	}

	public int Slots()
	{
		return slots;
	}

	private void SetSlots(int newValue)
	{
		slots = newValue;
	}

	public uint Value()
	{
		return value;
	}

	private void SetValue(uint newValue)
	{
		value = newValue;
	}

	public BuildVisibility Visibility()
	{
		return visibility;
	}

	private void SetVisibility(BuildVisibility newValue)
	{
		visibility = newValue;
	}

	public bool IsPlaceable()
	{
		return isPlaceable;
	}

	private void SetIsPlaceable(bool newValue)
	{
		isPlaceable = newValue;
	}

	public ItemType ItemType()
	{
		return itemType;
	}

	private void SetItemType(ItemType newValue)
	{
		itemType = newValue;
	}
}
