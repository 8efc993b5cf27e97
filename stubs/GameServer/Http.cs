// The game's servers' stand-in: the HTTP side, answered on this machine at the host given (GAME_SERVER_HOST or --server): the configuration that the client downloads at the start, and the account's e-mail service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public sealed partial class Server
	{
		const string EmailServicePath = "/account/";

		HttpListener listener;

		/// <summary>
		/// Answers HTTP at http://host/ on a thread of its own, until the process ends. A host that
		/// can't be listened on (another process has it) is reported and left alone.
		/// </summary>
		public void ServeHttp(string host)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://" + host + "/");
			try
			{
				listener.Start();
			}
			catch (Exception e)
			{
				Console.WriteLine("The game server's stand-in can't answer HTTP at " + host + ": " + e.Message);
				return;
			}
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = listener.GetContext();
					}
					catch (HttpListenerException)
					{
						return;
					}
					Answer(context, host);
				}
			}) { IsBackground = true }.Start();
		}

		void Answer(HttpListenerContext context, string host)
		{
			HttpListenerResponse response = context.Response;
			object body;
			if (context.Request.Url.AbsolutePath.StartsWith(EmailServicePath))
			{
				string request = new StreamReader(context.Request.InputStream).ReadToEnd();
				body = EmailService(request);
				// The client reads its status from this header, or from the envelope's code.
				response.Headers.Add("#1458737562", "200");
			}
			else
			{
				// The configuration: the services' addresses, the account API's on this machine.
				body = new Dictionary<string, object> { { "#1458736884", "http://" + host + EmailServicePath } };
			}
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body));
			response.ContentType = "application/json";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		/// <summary>
		/// Sets the account's e-mail address: the request names it, the account is the one that
		/// the client signed in with; the answer is the envelope with the address and the account's
		/// flags.
		/// </summary>
		object EmailService(string request)
		{
			string email = string.Empty;
			try
			{
				JsonElement value;
				if (JsonDocument.Parse(request).RootElement.TryGetProperty("#1458737595", out value))
					email = value.GetString();
			}
			catch (JsonException)
			{
			}
			return new Dictionary<string, object>
			{
				{ "#1458737545", 200 },
				{ "#1458737656", new Dictionary<string, object> { { "UserEmailAddress", email }, { "UserFlags", new[] { "email" } } } },
			};
		}
	}
}
