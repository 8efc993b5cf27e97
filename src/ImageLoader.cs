/*
 * Loads textures through the service layer and announces each one as an AvatarLoadedEvent.
 * GetTexture is the shared path: it sends a request for the key, then dispatches the event and
 * runs the caller's callback, using the default avatar on failure. LoadImagesCoroutine starts one
 * load per key and yields until all have reported, while StartLoadImage first completes an image
 * load request on the task runner.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

#endregion

internal sealed class ImageLoader
{
    [Inject] internal ServiceContext ServiceFactory { private get; set; }
    [Inject] internal BrawlStateObservable EventDispatcher { private get; set; }

    public IEnumerator LoadImagesCoroutine(List<string> keys, List<ClanAction> clanActions)
    {
        int loadedCount = 0;

        // Keys and clan actions are paired by index, so clanActions needs at least as many entries
        // as keys.
        for (int i = 0; i < keys.Count; i++)
        {
            GetTexture(clanActions[i], keys[i], delegate (string key, ClanAction clanAction, Texture2D texture)
            {
                Utility.Console.Log(StringLookup.Lookup(1458742920) + key);
                loadedCount++;
            });
        }

        // Failures also run the callback, so the count reaches keys.Count either way; an empty key
        // list ends at once.
        while (loadedCount < keys.Count)
        {
            yield return null;
        }
    }

	public void StartLoadImage(ClanAction clanAction, string key)
    {
        TaskRunner.Instance.Run(GetTextureTask(clanAction, key));
    }

	private System.Collections.IEnumerator GetTextureTask(ClanAction clanAction, string key)
	{
		var futureLogin = ServiceFactory.Create<ImageLoadRequest>();

		// With no clan action the key goes into the first list, otherwise into the second.
		if (clanAction == default(ClanAction))
		{
			futureLogin.Inject(new List<string> { key }, null);
		}
		else
		{
			futureLogin.Inject(null, new List<string> { key });
		}

		// The texture is fetched only after the request has completed.
		yield return futureLogin;
		LoadTexture(clanAction, key);
	}

    public void LoadTexture(ClanAction clanAction, string key)
    {
        // The callback does nothing; the result reaches listeners only through the dispatched
        // event.
        GetTexture(clanAction, key, delegate (string str, ClanAction action, Texture2D texture)
        {
            return;
        });
    }

    private void GetTexture(ClanAction clanAction, string key, Action<string, ClanAction, Texture2D> callback)
    {
        ServiceRequestBase loadServiceRequest = ServiceFactory.Create<ServiceRequestBase>();

        loadServiceRequest.Inject(new LabeledValue(key, clanAction));
        loadServiceRequest.SetAnswer(new ServiceAnswer<Texture2D>(delegate (Texture2D resultTexture)
        {
            AvatarLoadedEvent loadedEvent = new AvatarLoadedEvent(clanAction, key, resultTexture);
            EventDispatcher.Dispatch(ref loadedEvent);
            callback(key, clanAction, resultTexture);
        } , delegate (ServiceBehaviour error)
        {
            AvatarLoadedEvent failedEvent = new AvatarLoadedEvent(clanAction, key, AvatarUtilities.GetDefaultAvatar());
            EventDispatcher.Dispatch(ref failedEvent);
            callback(key, clanAction, AvatarUtilities.GetDefaultAvatar());
        } )).Execute();
    }
}
