/*
 * Pairs one texture with named sprite rectangles; the dictionary is stored, not copied.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class SpriteAtlas
{
	public readonly Texture2D Texture;

	public readonly IDictionary<string, Rect> SpriteRects;

	public SpriteAtlas(Texture2D texture, IDictionary<string, Rect> spriteRects)
	{
		Texture = texture;
		SpriteRects = spriteRects;
	}
}
