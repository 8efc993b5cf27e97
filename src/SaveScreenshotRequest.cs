/*
 * Saves an injected thumbnail. It caches the texture in memory under the thumbnail's name, then
 * writes it as a PNG to the user data directory, creating that directory first if needed.
 */
using System.IO;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class SaveScreenshotRequest : SaveThumbnailRequest, IServiceRequest<ThumbnailData>, IServiceRequest
{
	private ThumbnailData data;

	public SaveScreenshotRequest()
	{
	}

	public void Inject(ThumbnailData thumbnail)
	{
		data = thumbnail;
	}

	public void Execute()
	{
		if (!Directory.Exists(UserFileNaming.GetDataDirectory()))
		{
			Directory.CreateDirectory(UserFileNaming.GetDataDirectory());
		}
		// A thumbnail saved again replaces the one cached under its name.
		ClientCache.textureCache.Add(data.name, data.texture);
		// The file name is a fixed prefix plus the thumbnail name, and File.WriteAllBytes
		// overwrites any existing file at that path.
		string path = UserFileNaming.GetDataPath(StringLookup.Lookup(1458746763) + data.name);
		File.WriteAllBytes(path, data.texture.EncodeToPNG());
	}
}
