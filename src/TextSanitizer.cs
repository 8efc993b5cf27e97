/*
 * Static helpers for user-entered text. TryCleanName checks a name against a pattern and strips
 * two substrings from it in place; ContainsMarkerText reports whether text contains a marker
 * substring.
 */
using System;
using System.Text.RegularExpressions;

internal static class TextSanitizer
{
	public static bool TryCleanName(ref string name)
	{
		// name is changed only when the method returns true. A null or empty name, a name that
		// does not match, or a name that starts or ends with the looked-up string is left as it
		// was.
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		Match match = TextSanitizer.namePattern.Match(name);
		if (!match.Success || name.StartsWith(StringLookup.Lookup(1458735002)) || name.EndsWith(StringLookup.Lookup(1458735002)))
		{
			return false;
		}
		name = name.Replace(StringLookup.Lookup(1458725851), string.Empty);
		name = name.Replace(StringLookup.Lookup(1458721710), string.Empty);
		return true;
	}

	public static bool ContainsMarkerText(ref string text)
	{
		return !string.IsNullOrEmpty(text) && text.Contains(StringLookup.Lookup(1458725843));
	}

	/// <summary>
	/// The pattern is compiled once for the class. Regex.Match succeeds if the pattern occurs
	/// anywhere in the name, unless the pattern itself is anchored.
	/// </summary>
	private static readonly Regex namePattern = new Regex(StringLookup.Lookup(1458707497));
}
