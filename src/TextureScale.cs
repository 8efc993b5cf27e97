using UnityEngine;

/// <summary>
/// Scales a texture in place to a new size, each new pixel blended from the four nearest of the
/// old ones.
/// </summary>
internal static class TextureScale
{
	public static void Bilinear(Texture2D texture, int width, int height)
	{
		Color[] source = texture.GetPixels();
		int sourceWidth = texture.width;
		int sourceHeight = texture.height;
		Color[] scaled = new Color[width * height];
		float xRatio = width > 1 ? (sourceWidth - 1) / (float)(width - 1) : 0f;
		float yRatio = height > 1 ? (sourceHeight - 1) / (float)(height - 1) : 0f;
		for (int y = 0; y < height; y++)
		{
			float sy = y * yRatio;
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, sourceHeight - 1);
			for (int x = 0; x < width; x++)
			{
				float sx = x * xRatio;
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, sourceWidth - 1);
				Color bottom = Color.Lerp(source[y0 * sourceWidth + x0], source[y0 * sourceWidth + x1], sx - x0);
				Color top = Color.Lerp(source[y1 * sourceWidth + x0], source[y1 * sourceWidth + x1], sx - x0);
				scaled[y * width + x] = Color.Lerp(bottom, top, sy - y0);
			}
		}
		texture.Resize(width, height);
		texture.SetPixels(scaled);
		texture.Apply();
	}
}
