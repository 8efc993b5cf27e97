/*
 * Renders, stores and fetches garage thumbnails for car slots. A slot change from the slot
 * registry starts a render coroutine. Once rendered, the texture goes to the registered callback,
 * is saved under a per-user cache key, and the slot's generation is sent to the server, followed
 * by a player state upload. RequestThumbnail loads a thumbnail by that same key instead, but only
 * when slot validation reports a different slot. SetThumbnailCreator and SetThumbnailCallback must
 * be called before any slot is rendered or loaded, because both are used without checks.
 */
using UnityEngine;
using System.Collections;
using Svelto.IoC;
using Svelto.Context;
using Svelto.ServiceLayer;
using Mothership.Garage.Thumbnail;
using System.Text;

sealed class SlotThumbnailManager : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal ThumbnailRequester Loader { private get; set; }

    [Inject]
	internal SlotRegistry Slots { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	System.Action<UniqueSlotIdentifier, Texture2D> thumbnailUpdatedCallback;
	ThumbnailCreator thumbnailCreator;
    /// <summary>
    /// Shared by every call to ComputeCacheKey; its Length is reset on each call.
    /// </summary>
    static StringBuilder stringBuilder = new StringBuilder();

    /// <summary>
    /// Builds the key from a fixed prefix, the first four bytes of the SHA-1 hash of the current
    /// username written as decimal numbers, the slot ID and a fixed suffix. For example, with hash
    /// bytes 12, 200, 3 and 45 the middle reads "122003 45" without the space, followed by "_" and
    /// the slot ID.
    /// </summary>
    public static string ComputeCacheKey(string slotID)
    {
        const int cb = 4;

        System.Security.Cryptography.HashAlgorithm hashSHA = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        string toBeEncrypted = Authentication.User.Instance().Username;
        byte[] data = System.Text.Encoding.UTF8.GetBytes(toBeEncrypted);
        byte[] encryptedData = hashSHA.ComputeHash(data);
		
		stringBuilder.Length = 0;
		stringBuilder.Append("eedd6a._");
        for (int index = 0; index < cb; index++)
            stringBuilder.Append(encryptedData[index]);
		return stringBuilder.Append('_').Append(slotID).Append("_3449").ToString();
    }

	void IInitialize.OnDependenciesInjected()
	{
		// Registered here and removed in OnFrameworkDestroyed, so slot changes stop triggering
		// renders once the framework is torn down.
		Slots.AddSlotListener(OnCarSet);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		Slots.RemoveSlotListener(OnCarSet);
	}

	public void SetThumbnailCreator(ThumbnailCreator thumbnailCreator)
	{
		this.thumbnailCreator = thumbnailCreator;
	}

	public void SetThumbnailCallback(System.Action<UniqueSlotIdentifier, Texture2D> thumbnailUpdatedCallback)
	{
		this.thumbnailUpdatedCallback = thumbnailUpdatedCallback;
	}

	public void RequestThumbnail(UniqueSlotIdentifier slotID)
	{
        Slots.ValidateSlot(slotID, UpdateFavoriteCarAssignData);
	}

    void UpdateFavoriteCarAssignData(UniqueSlotIdentifier slotID, bool sameSlot)
    {
		// No fetch is made when validation reports the same slot.
		if (!sameSlot)
        {
            string carThumbnailUID = ComputeCacheKey(slotID.ToString());
            Loader.RequestThumbnail(carThumbnailUID, (uploadedThumbnail) => {
                SetThumbnail(slotID, uploadedThumbnail);
            }, ThumbnailType.Garage);
        }
    }

    void SetThumbnail(UniqueSlotIdentifier slotID, Texture2D texture)
    {
        thumbnailUpdatedCallback(slotID, texture);
    }

	void OnCarSet(UniqueSlotIdentifier slotID, uint current, uint currentCheckQoints)
	{
		// The second and third values from the slot event become the render-texture index and the
		// generation passed to OnThumbnailRendered.
		TaskRunner.Instance.Run(GetRendererAndRender(slotID, current, currentCheckQoints));
	}

	public IEnumerator LoadSlotRoutine(uint index)
	{
		UniqueSlotIdentifier slotID = Slots.GetSlotIdentifier(index);

		uint currentpoints = 0;
		// currentpoints stays 0 if the registry has no value for the slot.
		Slots.TryGetSlotId(slotID, out currentpoints);

		var dataGetter = new SlotRequest();
		dataGetter.uniqueSlotIdentifier = slotID;

		var carDataRequest = new TaskService<uint>(RequestFactory.Create<ServiceRequestBase6, SlotRequest>(dataGetter));
		yield return new Svelto.Tasks.TaskWrapper(carDataRequest);

		uint maxpoints;
		// A null behaviour means the request succeeded. For example, a local 3 and a server 5 give
		// 5, while a failed request sets the generation to 1.
		if (carDataRequest.behaviour == null)
			maxpoints = System.Math.Max(currentpoints, carDataRequest.result);
		else
			maxpoints = 1;

		yield return GetRendererAndRender(slotID, index, maxpoints);
	}

	IEnumerator GetRendererAndRender(UniqueSlotIdentifier slotID, uint indexForAllocatingRenderTexture, uint maxpoints)
	{
		// A new texture is allocated for every render, and the completion callback captures it.
		Texture2D thumbnailTexture = thumbnailCreator.AllocateNewThumbnail();
		yield return thumbnailCreator.RenderGarageThumbnail(true,
			() =>
			{
				OnThumbnailRendered(slotID, indexForAllocatingRenderTexture, maxpoints, thumbnailTexture);
			});
	}

	void OnThumbnailRendered(UniqueSlotIdentifier slotID, uint index, uint maxpoints, Texture2D texture)
	{
		var cameraScreenshotData = new ThumbnailData();
		cameraScreenshotData.thumbnailType = ThumbnailType.Garage;
		cameraScreenshotData.name = ComputeCacheKey(slotID.ToString());
		cameraScreenshotData.texture = texture;
		// The callback gets the texture before the save request is issued.
		thumbnailUpdatedCallback(slotID, cameraScreenshotData.texture);

		var saveRequest = RequestFactory.Create<SaveThumbnailRequest, ThumbnailData>(cameraScreenshotData);
		saveRequest.Execute();

		var requestData = new SlotReference();
		requestData.Slot = slotID;
		// The generation sent to the server is the maxpoints value worked out by the caller.
		requestData.Generation = maxpoints;

		var thumbnailTextureRequest = RequestFactory.Create<SlotUpdateService, SlotReference>(requestData);
		thumbnailTextureRequest.SetAnswer(new ServiceAnswer<uint>(
			(cpCount) =>
			{
				// The server's answer count goes into the player state upload, and upload failures
				// and slot-update failures are ignored.
				var dataRequest = new PlayerStateData(slotID, index, cpCount);
				var uploadFunction = RequestFactory.Create<IOperationRequest2, PlayerStateData>(dataRequest);
				uploadFunction.SetAnswer(new ServiceAnswer((System.Action<ServiceBehaviour>)delegate { }));
				uploadFunction.Execute();
			},
			delegate { }
		));
		thumbnailTextureRequest.Execute();
	}
}
