using System.Collections.Generic;

/// <summary>
/// Declares key-based string lookup, a keyed search-and-replace variant, language selection and a
/// languages map.
/// </summary>
public interface IStringTable
{
	Dictionary<string, string> languages { get; }
	string GetString(string key);
	string GetReplaceString(string key, string search, string replacement);
	void SetLanguage(string language);
	string GetLanguageKeyFromString(string languageName);
	string currentLanguageString { get; }
}
