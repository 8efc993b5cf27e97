/*
 * Reads the current and available languages from the string table and switches the active
 * localization language.
 */
using Fabric;

internal sealed class LanguageService
{
	#region Constructor

	public LanguageService()
	{
	}

	#endregion

	#region Language

	internal string GetCurrentLanguage()
	{
        return StringTable.Instance.currentLanguageString;
    }
    
    internal System.Collections.Generic.Dictionary<string, string> GetLanguages()
    {
        return StringTable.Instance.languages;
	}

	internal void SetLanguage(string lang)
	{
		// The given string is first turned into a language key, and that key is what gets compared
		// and stored.
		string newLang = StringTable.Instance.GetLanguageKeyFromString(lang);

		// Skips the update when the key is already active, so FabricManager is only called on a
		// real change.
		if (Localization.language != newLang)
		{
			Localization.language = newLang;

			var updateSceneCommand = StringTable.Instance.GetString(StringLookup.Lookup(1458762228));
			FabricManager.Instance.SetLanguageByName(updateSceneCommand);
		}
	}
	#endregion
}
