// The engine's stand-in: WWW, a real HTTP request made through .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		internal static readonly HttpClient http = new HttpClient();
		readonly Task _task;
		byte[] _bytes = new byte[0];
		string _error;
		Dictionary<string, string> _headers;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> header in headers)
					AddHeader(request, header.Key, header.Value);
			_task = Fetch(request);
		}

		internal static void AddHeader(HttpRequestMessage request, string name, string value)
		{
			if (request.Headers.TryAddWithoutValidation(name, value))
				return;
			if (request.Content == null)
				request.Content = new ByteArrayContent(new byte[0]);
			request.Content.Headers.Remove(name);
			request.Content.Headers.TryAddWithoutValidation(name, value);
		}

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					_bytes = body;
					_headers = headers;
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return _task.IsCompleted; } }
		public override bool keepWaiting { get { return !_task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 straight to 1 in this stub, unlike Unity, where it rises with the
		/// download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? _error : null; } }
		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone && _headers != null ? _headers : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				return texture;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where it aborts a download still
		/// running; here the request runs on.
		/// </summary>
		public void Dispose() { }
	}
}
