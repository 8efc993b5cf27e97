/*
 * Caches textures in two case-insensitive maps, one for ClanAction.Player and one for every other
 * kind. Store overwrites any existing key, and Fetch returns null when a key is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class TextureCache
{
	public TextureCache()
	{
		// With OrdinalIgnoreCase, keys "Abc" and "abc" share one entry.
		this.primaryTextures = new Dictionary<string, Texture2D>(StringComparer.OrdinalIgnoreCase);
		this.secondaryTextures = new Dictionary<string, Texture2D>(StringComparer.OrdinalIgnoreCase);
	}

	public void Store(ClanAction kind, string key, Texture2D texture)
	{
		if (kind == ClanAction.Player)
		{
			this.primaryTextures[key] = texture;
			return;
		}
		this.secondaryTextures[key] = texture;
	}

	public Texture2D Fetch(ClanAction kind, string key)
	{
		// A null key throws ArgumentNullException from either map.
		if (kind == ClanAction.Player)
		{
			if (this.primaryTextures.ContainsKey(key))
			{
				return this.primaryTextures[key];
			}
			return null;
		}
		else
		{
			if (this.secondaryTextures.ContainsKey(key))
			{
				return this.secondaryTextures[key];
			}
			return null;
		}
	}

	public void RemovePrimary(string key)
	{
		this.primaryTextures.Remove(key);
	}

	public void RemoveSecondary(string key)
	{
		this.secondaryTextures.Remove(key);
	}

	public void ClearAll()
	{
		this.primaryTextures.Clear();
		this.secondaryTextures.Clear();
	}

	private Dictionary<string, Texture2D> primaryTextures;

	private Dictionary<string, Texture2D> secondaryTextures;
}
