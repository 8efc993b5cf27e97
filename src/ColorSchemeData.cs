/*
 * Holds one slot's colour scheme: three colours and an enabled flag, read and written through
 * plain getters and setters. The constructor takes Unity Color values and stores them as Color32.
 */
using UnityEngine;

internal sealed class ColorSchemeData
{
	/// <summary>
	/// A byte, so slot indices range over 0–255 only.
	/// </summary>
	private byte slotIndex;

	private Color32 primaryColor;

	private Color32 secondaryColor;

	private Color32 accentColor;

	private bool enabled;

	public ColorSchemeData(byte slot, Color primary, Color secondary, Color accent, bool isEnabled)
	{
		// The Color to Color32 conversion clamps each channel to 0–1 and stores it as a byte, so a
		// value read back may differ slightly from the one passed in.
		SetPrimaryColor((Color32)primary);
		SetSecondaryColor((Color32)secondary);
		SetAccentColor((Color32)accent);
		SetEnabled(isEnabled);
		SetSlotIndex(slot);
	}

	public byte GetSlotIndex()
	{
		return slotIndex;
	}

	public void SetSlotIndex(byte value)
	{
		slotIndex = value;
	}

	public Color32 GetPrimaryColor()
	{
		return primaryColor;
	}

	public void SetPrimaryColor(Color32 value)
	{
		primaryColor = value;
	}

	public Color32 GetSecondaryColor()
	{
		return secondaryColor;
	}

	public void SetSecondaryColor(Color32 value)
	{
		secondaryColor = value;
	}

	public Color32 GetAccentColor()
	{
		return accentColor;
	}

	public void SetAccentColor(Color32 value)
	{
		accentColor = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
