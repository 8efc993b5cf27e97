/*
 * Holds the passed model and texture dictionaries by reference, so later changes to either show
 * through its fields.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class ImageCatalog
{
	public IDictionary<string, FlagCountMessage> ModelsByName;

	public Dictionary<string, Texture2D> TexturesByName;

	public ImageCatalog(IDictionary<string, FlagCountMessage> inventoryData, Dictionary<string, Texture2D> decalTextureLookup)
	{
		ModelsByName = inventoryData;
		TexturesByName = decalTextureLookup;
	}
}
