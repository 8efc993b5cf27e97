/*
 * Static holder of the current LabelEntry. GetCategoryName indexes a four-name table with the
 * entry's Index, so an Index outside 0 to 3 throws IndexOutOfRangeException.
 */
using System;

internal static class WeaponSelection
{
	private static LabelEntry currentEntry;

	private static readonly string[] categoryNames = new string[]
	{
		StringLookup.Lookup(1458735488),
		StringLookup.Lookup(1458735608),
		StringLookup.Lookup(1458735600),
		StringLookup.Lookup(1458735592)
	};

	internal static int GetIndex()
	{
		return WeaponSelection.currentEntry.Index;
	}

	internal static string GetCategoryName()
	{
		return WeaponSelection.categoryNames[WeaponSelection.GetIndex()];
	}

	internal static string GetLabel()
	{
		return WeaponSelection.currentEntry.Label;
	}

	internal static void SetEntry(LabelEntry entry)
	{
		WeaponSelection.currentEntry = entry;
	}
}
