// The game's servers' stand-in: a PhotonServer that tells the client's five connections apart, answers their handshakes and operations from the accounts that it holds for the life of the process, and sends the events that follow an action.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace GameServer
{
	/// <summary>
	/// The client's connections: the social server, the web services (after an anti-cheat
	/// challenge), the single-player server (likewise), the lobby and the chat server.
	/// </summary>
	public enum Service
	{
		Social,
		WebServices,
		SinglePlayer,
		Lobby,
		Chat,
	}

	/// <summary>
	/// A request that the server turns down: the client gets Code as the return code.
	/// </summary>
	public sealed class Refusal : Exception
	{
		public readonly short Code;

		public Refusal(short code, string message) : base(message)
		{
			Code = code;
		}
	}

	/// <summary>
	/// One connected peer: its service and the account that signed in on it.
	/// </summary>
	public sealed class Session
	{
		public readonly Service Service;
		public readonly PhotonServerConnection Connection;
		public Account Account;
		public string Version;

		public Session(Service service, PhotonServerConnection connection)
		{
			Service = service;
			Connection = connection;
		}
	}

	/// <summary>
	/// A request as its handler sees it: who sent it and its parameters.
	/// </summary>
	public sealed class Call
	{
		public Session Session;
		public Dictionary<byte, object> Parameters;

		public Account Account
		{
			get { return Session.Account; }
		}

		public T Get<T>(byte key, T otherwise = default(T))
		{
			object value;
			return Parameters.TryGetValue(key, out value) && value is T ? (T)value : otherwise;
		}

		public string Name(byte key)
		{
			return Get<string>(key, string.Empty);
		}
	}

	public sealed partial class Server : PhotonServer
	{
		const byte Authenticate = 230, AuthDataKey = 221, JoinOrCreateRoom = 250;

		// The address and application name that each connection class names.
		static readonly Dictionary<string, Service> Addresses = new Dictionary<string, Service>
		{
			{ "#1458748980 #1458767007", Service.Social },
			{ "RoboDevLobby RoboDevAuthentication", Service.WebServices },
			{ "#1458749938 #1458828101", Service.SinglePlayer },
			{ "#1458749729 #1458761259", Service.Lobby },
			{ "Chat Chat", Service.Chat },
		};

		static readonly Dictionary<byte, object> None = new Dictionary<byte, object>();

		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		readonly List<Session> sessions = new List<Session>();
		readonly Dictionary<int, Func<Call, Dictionary<byte, object>>> handlers = new Dictionary<int, Func<Call, Dictionary<byte, object>>>();

		public Server()
		{
			foreach (Service service in Enum.GetValues(typeof(Service)))
			{
				On(service, Authenticate, SignIn);
				// The room that a connection joins is the player's own; nothing is kept of it.
				On(service, JoinOrCreateRoom, call => None);
			}
			// The anti-cheat challenge: the token goes out under key 12 and the client's answer
			// comes back (under 64 and 12), after which the client authenticates. The answer taken,
			// the web services give the session its id (event 2, key 3), which the client's
			// authentication data then carries.
			On(Service.WebServices, 160, call => Params(12, Convert.ToBase64String(Guid.NewGuid().ToByteArray())));
			On(Service.WebServices, 161, call =>
			{
				call.Session.Connection.SendEvent(new EventData { Code = 2, Parameters = Params(3, Guid.NewGuid().ToString()) });
				return None;
			});
			On(Service.SinglePlayer, 18, call => Params(12, Convert.ToBase64String(Guid.NewGuid().ToByteArray())));
			On(Service.SinglePlayer, 19, call => None);
			RegisterSocial();
			RegisterWebServices();
			RegisterChat();
			RegisterLobby();
			RegisterShop();
		}

		public override bool OnConnect(PhotonServerConnection connection)
		{
			Service service;
			if (!Addresses.TryGetValue(connection.ServerAddress + " " + connection.ApplicationName, out service))
				return false;
			Session session = new Session(service, connection);
			connection.State = session;
			lock (sessions)
				sessions.Add(session);
			return true;
		}

		public override void OnDisconnect(PhotonServerConnection connection)
		{
			// A connection that another server opened (before this one was set) was never a session here.
			Session session = connection.State as Session;
			if (session == null)
				return;
			lock (sessions)
				sessions.Remove(session);
			if (session.Service == Service.Social && session.Account != null && !IsOnline(session.Account))
				lock (accounts)
					SendFriendStatus(session.Account, false);
		}

		public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
		{
			Session session = (Session)connection.State;
			Func<Call, Dictionary<byte, object>> handler;
			if (!handlers.TryGetValue(Key(session.Service, request.OperationCode), out handler))
				return base.OnOperationRequest(connection, request);
			OperationResponse response = new OperationResponse { OperationCode = request.OperationCode, Parameters = None };
			try
			{
				lock (accounts)
					response.Parameters = handler(new Call { Session = session, Parameters = request.Parameters });
			}
			catch (Exception error)
			{
				// A refusal gives its own code; anything else the request lacked gives -1.
				Refusal refusal = error as Refusal;
				response.ReturnCode = refusal != null ? refusal.Code : (short)-1;
				response.DebugMessage = error.Message;
			}
			return response;
		}

		/// <summary>
		/// The account of that name, made with what a new player starts with when it signs in for
		/// the first time.
		/// </summary>
		public Account GetAccount(string name)
		{
			lock (accounts)
			{
				Account account;
				if (!accounts.TryGetValue(name, out account))
				{
					account = new Account(name);
					accounts.Add(name, account);
				}
				return account;
			}
		}

		/// <summary>
		/// The account of that name if it has signed in, else null.
		/// </summary>
		public Account FindAccount(string name)
		{
			lock (accounts)
			{
				Account account;
				accounts.TryGetValue(name ?? string.Empty, out account);
				return account;
			}
		}

		/// <summary>
		/// Sends an event to every connection of the service on which that account signed in.
		/// </summary>
		public void Send(Account account, Service service, byte code, Dictionary<byte, object> parameters)
		{
			List<Session> targets;
			lock (sessions)
				targets = sessions.FindAll(s => s.Account == account && s.Service == service);
			foreach (Session target in targets)
				target.Connection.SendEvent(new EventData { Code = code, Parameters = parameters });
		}

		void On(Service service, byte operationCode, Func<Call, Dictionary<byte, object>> handler)
		{
			handlers[Key(service, operationCode)] = handler;
		}

		static int Key(Service service, byte operationCode)
		{
			return (int)service << 8 | operationCode;
		}

		/// <summary>
		/// The authentication data is "name:version", and on the anti-cheat connections the
		/// session follows.
		/// </summary>
		Dictionary<byte, object> SignIn(Call call)
		{
			string data = call.Name(AuthDataKey);
			int colon = data.IndexOf(':');
			if (colon <= 0)
				throw new Refusal(-1, "No user name in the authentication data");
			call.Session.Account = GetAccount(data.Substring(0, colon));
			string version = data.Substring(colon + 1);
			int space = version.IndexOf(' ');
			call.Session.Version = space < 0 ? version : version.Substring(0, space);
			if (call.Session.Service == Service.Social)
				SendFriendStatus(call.Session.Account, true);
			return None;
		}

		/// <summary>
		/// Parameters from key and value pairs.
		/// </summary>
		internal static Dictionary<byte, object> Params(params object[] pairs)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			for (int i = 0; i < pairs.Length; i += 2)
				parameters[Convert.ToByte(pairs[i])] = pairs[i + 1];
			return parameters;
		}

		/// <summary>
		/// A hashtable from key and value pairs.
		/// </summary>
		internal static Hashtable Table(params object[] pairs)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i < pairs.Length; i += 2)
				table[pairs[i]] = pairs[i + 1];
			return table;
		}
	}
}
