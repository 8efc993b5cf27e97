/*
 * Persists two ints and a flag in Unity PlayerPrefs under three looked-up keys. Each is read back
 * as a nullable that is null when the key has never been saved.
 */
using UnityEngine;

sealed class MatchPrefsStore
{
	internal void SaveValues(int firstValue, int secondValue, bool flag)
	{
		PlayerPrefs.SetInt(StringLookup.Lookup(1458803010), firstValue);
		PlayerPrefs.SetInt(StringLookup.Lookup(1458802848), secondValue);
		// The flag is stored as 1 or 0.
		PlayerPrefs.SetInt(StringLookup.Lookup(1458802817), flag ? 1 : 0);
	}

	internal int? TryLoadFirstValue()
	{
		return this.GetIntFromPlayerPrefs(StringLookup.Lookup(1458803010));
	}

	internal int? TryLoadSecondValue()
	{
		return this.GetIntFromPlayerPrefs(StringLookup.Lookup(1458802848));
	}

	internal bool? TryLoadFlag()
	{
		return this.GetBoolFromPlayerPrefs(StringLookup.Lookup(1458802817));
	}

	int? GetIntFromPlayerPrefs(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return new int?(PlayerPrefs.GetInt(key));
		}
		return null;
	}

	bool? GetBoolFromPlayerPrefs(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			// Only a stored 1 reads as true; any other int reads as false.
			return new bool?(PlayerPrefs.GetInt(key) == 1);
		}
		return null;
	}
}
