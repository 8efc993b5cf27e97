// The engine's stand-in: UnityWebRequest, a real HTTP request made through .NET's HttpClient.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Sends a GET through HttpClient, and Poll finishes the operation once that task completes; a
	/// thrown exception sets only error and leaves responseCode 0.
	/// </summary>
	public class UnityWebRequest : IDisposable
	{
		Task _task;
		HttpResponseMessage _response;

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerBuffer() }; }

		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isDone { get { return _task != null && _task.IsCompleted; } }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get { return isDone && _response == null; } }
		public bool isHttpError { get { return responseCode >= 400; } }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second call starts another fetch here, whereas Unity throws
			// InvalidOperationException.
			_task = Fetch(new HttpRequestMessage(HttpMethod.Get, url));
			return new UnityWebRequestAsyncOperation(this);
		}
		public AsyncOperation Send() { return SendWebRequest(); }

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await WWW.http.SendAsync(request).ConfigureAwait(false);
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

		public void Dispose() { _response?.Dispose(); }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest _request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { _request = request; }

		internal override bool Poll()
		{
			if (!done && _request.isDone)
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
}
