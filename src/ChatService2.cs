using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// A connection to one of the game's servers. It connects when the first request is queued,
/// authenticates, joins its room and then sends the queued requests; each response goes to the
/// oldest request waiting with the same operation code, and each event goes to the first router
/// that takes its code. A request that gets no answer within the timeout fails, and so do all the
/// waiting ones when the connection is lost. Subclasses name the server and its settings.
/// </summary>
internal abstract class ChatService2 : LoadBalancingPeer, IPhotonPeerListener, ChatServiceBase
{
	/// <summary>
	/// The operation that authenticates a connection, and the key of the data that it sends.
	/// </summary>
	public const byte AuthenticateCode = 230;
	public const byte AuthDataKey = 221;

	private readonly Queue<ServiceRegistration> queued = new Queue<ServiceRegistration>();
	private readonly List<Pending> waiting = new List<Pending>();
	private readonly List<EventListenerHub> routers = new List<EventListenerHub>();
	private bool authenticated;
	private bool pumping;

	private sealed class Pending
	{
		internal ServiceRegistration registration;
		internal byte operationCode;
		internal DateTime sentAt;
	}

	protected ChatService2(ConnectionProtocol protocol) : base(protocol)
	{
		Listener = this;
	}

	protected abstract string GetMasterServerAddress();
	protected abstract string GetApplicationName();
	/// <summary>
	/// The name of the service, which the errors of this connection give.
	/// </summary>
	protected abstract string GetLobbyName();
	protected abstract string GetApplicationVersion();
	protected abstract int GetMaxQueueLength();
	protected abstract int GetTimeoutMilliseconds();
	protected abstract int GetChannelCount();
	protected abstract float GetSendInterval();
	protected abstract byte GetCompressionLevel();
	protected abstract byte GetPriority();
	protected abstract int GetDisconnectTimeoutMilliseconds();

	public bool IsConnected()
	{
		return PeerState == PeerStateValue.Connected && authenticated;
	}

	/// <summary>
	/// Queues a request; it is sent once the connection is up and authenticated.
	/// </summary>
	public void Subscribe(ServiceRegistration registration)
	{
		if (queued.Count >= GetMaxQueueLength())
		{
			registration.OnFailure(new Exception(GetLobbyName()));
			return;
		}
		queued.Enqueue(registration);
		if (PeerState == PeerStateValue.Disconnected)
		{
			Connect(GetMasterServerAddress(), GetApplicationName());
		}
		else
		{
			Flush();
		}
		StartPump();
	}

	/// <summary>
	/// The router of each kind that registered last takes the events: a world's router replaces
	/// the one of the world before it.
	/// </summary>
	public void Register(EventListenerHub router)
	{
		routers.RemoveAll(registered => registered.GetType() == router.GetType());
		routers.Add(router);
	}

	/// <summary>
	/// Sends every queued request, if the connection is ready for them.
	/// </summary>
	public void Flush()
	{
		while (IsConnected() && queued.Count > 0)
		{
			ServiceRegistration registration = queued.Dequeue();
			OperationRequest request = registration.GetOperationRequest();
			if (!SendRequest(request, false))
			{
				registration.OnFailure(new Exception(GetLobbyName()));
				continue;
			}
			waiting.Add(new Pending { registration = registration, operationCode = request.OperationCode, sentAt = DateTime.UtcNow });
		}
	}

	/// <summary>
	/// Hands data to the listeners of the routers that know the listener type.
	/// </summary>
	public void AddListener<TEventListener, TEventData>(TEventData data) where TEventListener : IDataReceiver<TEventData>
	{
		for (int i = 0; i < routers.Count; i++)
		{
			routers[i].NotifyListeners<TEventListener, TEventData>(data);
		}
	}

	/// <summary>
	/// Forgets the queued and waiting requests, failing none of them.
	/// </summary>
	public void hpv()
	{
		queued.Clear();
		waiting.Clear();
	}

	/// <summary>
	/// Closes the connection and forgets every request; the next request connects again.
	/// </summary>
	public void Reset()
	{
		hpv();
		authenticated = false;
		Disconnect();
	}

	protected bool SendRequest(OperationRequest request, bool encrypt)
	{
		return OpCustom(request, true, 0, encrypt);
	}

	/// <summary>
	/// Authenticates the connection with the data that BuildAuthData gives.
	/// </summary>
	protected virtual void SendAuthRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = AuthenticateCode;
		request.Parameters = new Dictionary<byte, object> { { AuthDataKey, BuildAuthData() } };
		if (!SendRequest(request, false))
		{
			HandleError(new Exception(GetLobbyName()));
		}
	}

	protected virtual string BuildAuthData()
	{
		return Authentication.User.Instance().Username + ":" + GetApplicationVersion();
	}

	protected virtual void JoinDefaultRoom()
	{
	}

	/// <summary>
	/// The room of this connection is named after the player.
	/// </summary>
	protected string GetRoomName()
	{
		return Authentication.User.Instance().Username;
	}

	protected virtual void RegisterCustomTypes()
	{
	}

	/// <summary>
	/// Every request that waits for an answer fails with the error.
	/// </summary>
	protected void HandleError(Exception error)
	{
		List<ServiceRegistration> failed = new List<ServiceRegistration>();
		for (int i = 0; i < waiting.Count; i++)
		{
			failed.Add(waiting[i].registration);
		}
		failed.AddRange(queued);
		waiting.Clear();
		queued.Clear();
		for (int i = 0; i < failed.Count; i++)
		{
			failed[i].OnFailure(error);
		}
	}

	protected virtual void HandleDisconnect()
	{
		authenticated = false;
		HandleError(new Exception(GetLobbyName()));
	}

	public virtual void OnOperationResponse(OperationResponse response)
	{
		if (response.OperationCode == AuthenticateCode)
		{
			if (response.ReturnCode != 0)
			{
				HandleError(new Exception(response.DebugMessage));
				return;
			}
			authenticated = true;
			JoinDefaultRoom();
			Flush();
			return;
		}
		for (int i = 0; i < waiting.Count; i++)
		{
			if (waiting[i].operationCode == response.OperationCode)
			{
				ServiceRegistration registration = waiting[i].registration;
				waiting.RemoveAt(i);
				registration.OnResponse(response);
				return;
			}
		}
	}

	public virtual void OnEvent(EventData eventData)
	{
		for (int i = 0; i < routers.Count; i++)
		{
			if (routers[i].CanHandleEvent(eventData))
			{
				return;
			}
		}
	}

	public void OnStatusChanged(StatusCode statusCode)
	{
		if (statusCode == StatusCode.Connect)
		{
			RegisterCustomTypes();
			SendAuthRequest();
		}
		else if (PeerState == PeerStateValue.Disconnected)
		{
			// What was queued after the client itself closed the connection goes out on a new one.
			List<ServiceRegistration> unsent = new List<ServiceRegistration>();
			if (statusCode == StatusCode.Disconnect)
			{
				unsent.AddRange(queued);
				queued.Clear();
			}
			HandleDisconnect();
			foreach (ServiceRegistration registration in unsent)
			{
				Subscribe(registration);
			}
		}
	}

	public void DebugReturn(DebugLevel level, string message)
	{
		Utility.Console.Log(message);
	}

	protected void StartPump()
	{
		if (!pumping)
		{
			pumping = true;
			// A pump stopped with the other tasks, as a world switch stops them, starts again with
			// the next request.
			TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(Pump()).Start(null, () => pumping = false);
		}
	}

	/// <summary>
	/// Takes what the server sent, once a frame, and fails the requests that waited too long,
	/// until the connection closes.
	/// </summary>
	private IEnumerator Pump()
	{
		while (PeerState != PeerStateValue.Disconnected || queued.Count > 0)
		{
			Service();
			FailTimedOut();
			yield return null;
		}
		Service();
		pumping = false;
	}

	private void FailTimedOut()
	{
		DateTime now = DateTime.UtcNow;
		for (int i = waiting.Count - 1; i >= 0; i--)
		{
			if ((now - waiting[i].sentAt).TotalMilliseconds > GetTimeoutMilliseconds())
			{
				ServiceRegistration registration = waiting[i].registration;
				waiting.RemoveAt(i);
				registration.OnFailure(new TimeoutException(GetLobbyName()));
			}
		}
	}
}
