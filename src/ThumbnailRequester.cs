/*
 * Fetches thumbnail textures through injected service requests. RequestThumbnail asks for a
 * texture by path and type and gives it to the callback. Its behaviour handler falls back to
 * LoadThumbnail unless the type is None. LoadThumbnail fetches by path only, saves the result as a
 * Shop thumbnail, then invokes the callback.
 */
using UnityEngine;
using Svelto.ServiceLayer;
using Svelto.IoC;

sealed class ThumbnailRequester
{
	[Inject]
	internal NetworkEvents ThumbnailCache { private get { return _thumbnailCache; } set { _thumbnailCache = value; } }
    [Inject]
	internal IServiceRequestFactory ServiceRequestFactory { private get { return _serviceFactoryRequest; } set { _serviceFactoryRequest = value; } }

	NetworkEvents _thumbnailCache;
	IServiceRequestFactory _serviceFactoryRequest;

	public void RequestThumbnail(string thumbnailpath, System.Action<Texture2D> callback, Mothership.Garage.Thumbnail.ThumbnailType thumbnailType)
    {
		TextureRequestData req = new TextureRequestData();
		req.path	= thumbnailpath;
        req.type = thumbnailType;

		// The factory must be injected before any request; its getter is private, so only this
		// class reads it.
		var req2 = ServiceRequestFactory.Create<ServiceRequestBase5, TextureRequestData>(req);
		
		req2.SetAnswer(new ServiceAnswer<Texture2D>(callback, new System.Action<ServiceBehaviour>(behaviour => OnThumbnailServiceBehaviour(thumbnailpath, callback, behaviour, thumbnailType))));

		req2.Execute();
	}

    public void LoadThumbnail(string thumbnailpath, System.Action<Texture2D> callback)
    {
        var req2 = ServiceRequestFactory.Create<PhotonRequestBase3, string>(thumbnailpath);
        req2.SetAnswer(new ServiceAnswer<Texture2D>(new System.Action<Texture2D>(texture => SaveThumbnail(thumbnailpath, callback, texture, Mothership.Garage.Thumbnail.ThumbnailType.Shop))));
        req2.Execute();
    }

    /// <summary>
    /// For a None type the caller's callback is never invoked on this path.
    /// </summary>
    void OnThumbnailServiceBehaviour(string thumbnailpath, System.Action<Texture2D> callback, ServiceBehaviour behaviour, Mothership.Garage.Thumbnail.ThumbnailType thumbnailType)
    {
        if (thumbnailType == Mothership.Garage.Thumbnail.ThumbnailType.None)
        {
            return;
        }
        LoadThumbnail(thumbnailpath, callback);
    }

    void SaveThumbnail(string thumbnailpath, System.Action<Texture2D> callback, Texture2D texture, Mothership.Garage.Thumbnail.ThumbnailType thumbnailType)
    {
        var saveToHashes = new ThumbnailData();
        saveToHashes.name = thumbnailpath;
        saveToHashes.texture = texture;
        saveToHashes.thumbnailType = thumbnailType;
        // The save request is executed before the callback runs, so the callback sees the texture
        // after saving has been started.
        var hashsaveRequest = ServiceRequestFactory.Create<SaveThumbnailRequest, ThumbnailData>(saveToHashes);
        hashsaveRequest.Execute();

        callback.Invoke(texture);
    }
}
