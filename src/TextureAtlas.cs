/*
 * Holds a primary texture and a secondary texture, each with a dictionary of named rectangles.
 * SetAll replaces all four together, and the public getters return the stored references.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

internal sealed class TextureAtlas
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Texture2D texture;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDictionary<string, Rect> rects;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Texture2D secondaryTexture;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDictionary<string, Rect> secondaryRects;

	public Texture2D GetTexture()
	{
		return texture;
	}

	private void SetTexture(Texture2D value)
	{
		texture = value;
	}

	public IDictionary<string, Rect> GetRects()
	{
		return rects;
	}

	private void SetRects(IDictionary<string, Rect> value)
	{
		rects = value;
	}

	public Texture2D GetSecondaryTexture()
	{
		return secondaryTexture;
	}

	private void SetSecondaryTexture(Texture2D value)
	{
		secondaryTexture = value;
	}

	public IDictionary<string, Rect> GetSecondaryRects()
	{
		return secondaryRects;
	}

	private void SetSecondaryRects(IDictionary<string, Rect> value)
	{
		secondaryRects = value;
	}

	/// <summary>
	/// Frame data goes to the primary rects, and the glow texture and glow frame data go to the
	/// secondary slots. The dictionaries are stored as given, not copied.
	/// </summary>
	internal void SetAll(Texture2D newTexture, IDictionary<string, Rect> newFrameData, Texture2D newGlowTexture, IDictionary<string, Rect> newGlowFrameData)
	{
		SetTexture(newTexture);
		SetRects(newFrameData);
		SetSecondaryTexture(newGlowTexture);
		SetSecondaryRects(newGlowFrameData);
	}
}
