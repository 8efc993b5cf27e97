using System;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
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

internal sealed partial class TextureLoadRequest2 : ITextureLoadRequest, IServiceRequest<string>, IAnswerOnComplete<UnityEngine.Texture2D>, ITask, IServiceRequest, IAbstractTask
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool done;

	private IServiceAnswer<UnityEngine.Texture2D> answer;

	private string path;

	private static Dictionary<string, UnityEngine.Texture2D> textureCache = new Dictionary<string, UnityEngine.Texture2D>();

	public bool isDone => done;

	private void SetDone(bool value)
	{
		done = value;
	}

	public void Inject(string texturePath)
	{
		path = texturePath;
	}

	/// <summary>
	/// A cache hit answers synchronously, during Execute. A miss starts the download on the task
	/// runner.
	/// </summary>
	public void Execute()
	{
		UnityEngine.Texture2D value = null;
		if (textureCache.TryGetValue(path, out value))
		{
			OnTextureLoaded(value);
		}
		else
		{
			TaskRunner.Instance.Run(DownloadTexture(path));
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<UnityEngine.Texture2D> answer)
	{
		this.answer = answer;
		return this;
	}

	/// <summary>
	/// Unity's LoadImage replaces the size and format given to the constructor, so the 100 by 100
	/// DXT1 values are only placeholders until the image loads.
	/// </summary>
	private UnityEngine.Texture2D DecodeTexture(byte[] data)
	{
		UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(100, 100, TextureFormat.DXT1, false);
		try
		{
			texture2D.LoadImage(data);
		}
		catch (Exception ex)
		{
			Utility.Console.LogError(StringLookup.Lookup(1458804858) + ex);
			return null;
		}
		return texture2D;
	}

	/// <summary>
	/// Without a failure handler the error is only logged. In both cases the request is marked
	/// done, so a waiting task does not hang.
	/// </summary>
	private void OnDownloadFailed(string url)
	{
		if (answer != null && answer.failed != null)
		{
			answer.failed(new ServiceBehaviour(Localization.Get(StringLookup.Lookup(1458746903), true), string.Format(StringLookup.Lookup(1458804806), Localization.Get(StringLookup.Lookup(1458805686), true), url)));
		}
		else
		{
			Utility.Console.LogError(StringLookup.Lookup(1458805642) + url);
		}
		SetDone(true);
	}

	private void OnTextureLoaded(UnityEngine.Texture2D texture)
	{
		if (answer != null && answer.succeed != null)
		{
			answer.succeed(texture);
		}
		else
			Utility.Console.LogWarning(StringLookup.Lookup(1458805739));
		SetDone(true);
	}
}
