/*
 * Holds an item's ID, name, description and icon texture with plain getters and setters; the
 * constructor fills every field through those setters, so any check added to a setter also applies
 * at construction.
 */
using UnityEngine;

internal sealed class ItemInfo2
{
	private int id;
	private string name;
	private string description;
	private Texture2D icon;

	public ItemInfo2(int itemId, string itemName, string itemDescription, Texture2D itemIcon)
	{
		SetId(itemId);
		SetName(itemName);
		SetDescription(itemDescription);
		SetIcon(itemIcon);
	}

	public int GetId()
	{
		return id;
	}

	public void SetId(int value)
	{
		id = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public Texture2D GetIcon()
	{
		return icon;
	}

	public void SetIcon(Texture2D value)
	{
		icon = value;
	}
}
