// The engine's stand-in: UnityWebRequest, a real HTTP request made through .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		Task _task;
		HttpResponseMessage _response;

		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }
		public static UnityWebRequest Post(string uri, string postData)
		{
			return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)) };
		}

		public string url { get; set; }
		public string method { get; set; } = "GET";
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool isDone { get { return _task != null && _task.IsCompleted; } }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get { return isDone && _response == null; } }
		public bool isHttpError { get { return responseCode >= 400; } }

		public void SetRequestHeader(string name, string value) { _headers[name] = value; }
		public string GetResponseHeader(string name)
		{
			if (_response == null)
				return null;
			if (_response.Headers.TryGetValues(name, out IEnumerable<string> values) || _response.Content.Headers.TryGetValues(name, out values))
				return string.Join(", ", values);
			return null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
			if (uploadHandler != null)
				request.Content = new ByteArrayContent(uploadHandler.data);
			foreach (KeyValuePair<string, string> header in _headers)
				WWW.AddHeader(request, header.Key, header.Value);
			_task = Fetch(request);
			return new UnityWebRequestAsyncOperation(this);
		}
		public AsyncOperation Send() { return SendWebRequest(); }

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				Task<HttpResponseMessage> send = WWW.http.SendAsync(request);
				if (timeout > 0 && await Task.WhenAny(send, Task.Delay(timeout * 1000)).ConfigureAwait(false) != send)
					throw new TimeoutException("Request timeout");
				HttpResponseMessage response = await send.ConfigureAwait(false);
				byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (downloadHandler != null)
					downloadHandler.data = body;
				responseCode = (int)response.StatusCode;
				if (!response.IsSuccessStatusCode)
					error = "HTTP/" + response.Version + " " + responseCode + " " + response.ReasonPhrase;
				_response = response;
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public void Abort() { }
		public void Dispose() { _response?.Dispose(); }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
		public UnityWebRequest webRequest { get; private set; }
		internal override bool Poll()
		{
			if (!done && webRequest.isDone)
				Finish();
			return done;
		}
	}

	public class DownloadHandler
	{
		public byte[] data { get; internal set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler
	{
		internal byte[] data { get; set; } = new byte[0];
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data ?? new byte[0]; }
		public string contentType { get; set; }
	}
}
