/*
 * Loads a texture from a URL. A URL already in ClientCache.textureCache is answered at once;
 * otherwise only the last path segment is escaped and a coroutine runs on TaskRunner. The
 * coroutine downloads with WWW and waits on a WWWEnumerator given 5f. On success it answers with a
 * new texture, and on failure with a ServiceBehaviour holding a WWWException. Inject must set the
 * URL before Execute, and SetAnswer is optional.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.ServiceLayer;
using Svelto.Tasks.Enumerators;
using UnityEngine;

internal sealed class TextureDownloadRequest : PhotonRequestBase3, IServiceRequest<string>, IAnswerOnComplete<Texture2D>, IServiceRequest
{
	private string url;

	private IServiceAnswer<Texture2D> answer;

	public void Inject(string requestUrl)
	{
		this.url = requestUrl;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> serviceAnswer)
	{
		this.answer = serviceAnswer;
		return this;
	}

	public void Execute()
	{
		if (ClientCache.textureCache.ContainsKey(this.url))
		{
			if (this.answer != null && this.answer.succeed != null)
			{
				this.answer.succeed(ClientCache.textureCache[this.url]);
			}
			return;
		}
		string[] array = this.url.Split(new char[]
		{
			'/'
		});
		// Only the final segment is escaped, so the slashes between segments survive; a URL with
		// no slash is escaped whole.
		array[array.Length - 1] = WWW.EscapeURL(array[array.Length - 1]);
		string escapedUrl = string.Join(StringLookup.Lookup(1458746763), array);
		TaskRunner.Instance.Run(this.DownloadTexture(escapedUrl));
	}

	private IEnumerator DownloadTexture(string textureUrl)
	{
		var routine = new TextureDownloadRequest.DownloadRoutine();
		routine.url = textureUrl;
		routine.owner = this;
		return routine;
	}

	private sealed class DownloadRoutine : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal string url;

		internal WWW www;

		internal TextureDownloadRequest owner;

		internal object current;

		internal bool disposed;

		internal int state;

		object IEnumerator<object>.Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}

		public DownloadRoutine()
		{
		}

		public bool MoveNext()
		{
			// States: 0 starts the download and yields the waiter, 1 handles the result, and -1
			// means finished. The state is reset to -1 before dispatch so an unexpected state just
			// ends the routine.
			int currentState = this.state;
			this.state = -1;
			switch (currentState)
			{
			case 0:
				this.www = new WWW(this.url);
				this.current = new WWWEnumerator(this.www, 5f);
				// If the routine was disposed meanwhile, the state stays -1 and the next call ends
				// without handling the result.
				if (!this.disposed)
				{
					this.state = 1;
				}
				return true;
			case 1:
				// Success needs both isDone and a blank error; anything else goes to the failed
				// answer if one is set.
				if (this.www.isDone && StringExtensions.IsBlank(this.www.error))
				{
					Texture2D texture2D = TransformUtility.pfe();
					this.www.LoadImageIntoTexture(texture2D);
					if (this.owner.answer != null && this.owner.answer.succeed != null)
					{
						this.owner.answer.succeed(texture2D);
					}
				}
				else if (this.owner.answer != null && this.owner.answer.failed != null)
				{
					ServiceBehaviour serviceBehaviour = new ServiceBehaviour(StringLookup.Lookup(1458805567), StringLookup.Lookup(1458805540));
					serviceBehaviour.exceptionThrown = new WebServices.WWWException(this.www);
					this.owner.answer.failed(serviceBehaviour);
				}
				// After the result is handled, MoveNext returns false, which ends the routine.
				this.www = null;
				this.state = -1;
				break;
			}
			return false;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			// Disposing sets the state to -1, so any later MoveNext returns false.
			this.disposed = true;
			this.state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// Reset is unsupported, so each download needs a new routine.
			throw new NotSupportedException();
		}
	}
}
