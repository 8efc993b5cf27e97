using System.Collections;
using UnityEngine;

internal sealed partial class TextureLoadRequest2
{
	/// <summary>
	/// Downloads the texture at the path, caches it under that path and answers with it; an error
	/// or an image that does not decode goes to OnDownloadFailed.
	/// </summary>
	private IEnumerator DownloadTexture(string texturePath)
	{
		WWW www = new WWW(texturePath);
		while (!www.isDone)
		{
			yield return null;
		}
		Texture2D texture = string.IsNullOrEmpty(www.error) ? DecodeTexture(www.bytes) : null;
		if (texture == null)
		{
			OnDownloadFailed(texturePath);
			yield break;
		}
		textureCache[texturePath] = texture;
		OnTextureLoaded(texture);
	}
}
