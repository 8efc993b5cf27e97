/*
 * Sets a UITexture's mainTexture to the entry whose locale matches Localization.language. Start
 * first adds an entry with a null texture for each StringTable language that has none, applies the
 * texture once, and subscribes to Localization.onLocalize; OnDestroy removes that subscription.
 * ExecuteInEditMode makes this run in the editor as well.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode()]
internal class LocalizeTexture : MonoBehaviour
{
	public List<LocaleTexture>	localeTextures = new List<LocaleTexture>();
	public UITexture			texture;

	private void Start()
	{
		var localeList = StringTable.Instance.languages;
		var localeKeys = new string[localeList.Keys.Count];
		localeList.Keys.CopyTo(localeKeys, 0);
		
		foreach (var locale in localeKeys)
		{
			if (!localeTextures.Any(a => a.locale == locale))
			{
				localeTextures.Add(new LocaleTexture(locale, null));
			}
		}

		UpdateTexture();
		Localization.onLocalize += UpdateTexture;
	}

	private void OnDestroy()
	{
		Localization.onLocalize -= UpdateTexture;
	}

	private void UpdateTexture()
	{
		// If entries share a locale, the first one wins.
		var localeFont = localeTextures.FirstOrDefault(a => a.locale == Localization.language);
		
		if (localeFont != null)
		{
			// A matching entry whose texture is null still assigns null and clears the image.
			texture.mainTexture = localeFont.texture;
		}
		else
		{
			Utility.Console.LogWarning(Localization.language + " LocaleTexture not found!!");
		}
	}
}
