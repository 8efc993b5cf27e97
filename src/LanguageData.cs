/*
 * Holds a language's string key and sprite name, both set by the constructor.
 */
using UnityEngine;

public class LanguageData
{
	public string languageStrKey;
	public string spriteName;

	public LanguageData(string a, string b)
	{
		languageStrKey = a;
		spriteName = b;
	}
}
