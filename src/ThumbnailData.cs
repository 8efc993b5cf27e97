/*
 * Plain holder that pairs a thumbnail texture with its name and thumbnail type.
 */
using UnityEngine;

internal sealed class ThumbnailData
{
	public Texture2D texture;

	public string name;

	public Mothership.Garage.Thumbnail.ThumbnailType thumbnailType;
}
