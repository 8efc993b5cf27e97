/*
 * Serializable pair of a locale string and the Texture to show for it.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class LocaleTexture
{
	public string  locale;
	public Texture texture;
	
	public LocaleTexture(string locale, Texture texture)
	{
		this.locale = locale;
		this.texture = texture;
	}
}
