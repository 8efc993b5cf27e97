using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// The game's localised texts, read from the localisation that is loaded, with the known
/// languages by key and name.
/// </summary>
internal sealed class StringTable : StringTableBase<StringTable>, IStringTable
{
	// An input action is named in a text between braces; it is replaced by the key bound to it.
	static readonly Regex ActionToken = new Regex(@"\{(\w+)\}");

	readonly Dictionary<string, string> _languages = new Dictionary<string, string>();

	/// <summary>
	/// Language key to language name.
	/// </summary>
	public Dictionary<string, string> languages
	{
		get
		{
			string current = Localization.language;
			if (current != null && !_languages.ContainsKey(current))
				_languages[current] = current;
			return _languages;
		}
	}

	public string currentLanguageString
	{
		get
		{
			string name;
			return languages.TryGetValue(Localization.language, out name) ? name : Localization.language;
		}
	}

	public string GetLanguageKeyFromString(string languageName)
	{
		foreach (KeyValuePair<string, string> pair in languages)
		{
			if (pair.Value == languageName)
				return pair.Key;
		}
		return languageName;
	}

	public void SetLanguage(string language)
	{
		Localization.language = GetLanguageKeyFromString(language);
	}

	/// <summary>
	/// The text of the key, where each {Action} that is bound to a key shows that key.
	/// </summary>
	public string GetReplaceStringWithInputActionKeyMap(string key)
	{
		return ActionToken.Replace(GetString(key), delegate(Match match)
		{
			string label = PlayerInputService.GetInstance().GetButtonKeyLabel(match.Groups[1].Value);
			return string.IsNullOrEmpty(label) ? match.Value : label;
		});
	}
}
