/*
 * Joins a custom game session through a chain of three service requests run as a coroutine.
 * WithSessionId must be called before Execute, because only the final TryJoinParty call uses that
 * id. Each request is wrapped in a TaskService and awaited in order. A failed request goes to
 * ErrorReporter.pdf, and a blocking result shows a localized error through MessageBox; either one
 * ends the flow. The four collaborators are set by injection through the properties.
 */
using System.Collections;
using System.Diagnostics;
using Services.Web.Photon;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class JoinCustomGameCommand : ICommand
{
	[Inject]
	internal PartyGUIMediator SessionStore
	{
		private get
		{
			return sessionStore;
		}
		set
		{
			sessionStore = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Inject]
	internal ServiceContext RequestHost
	{
		private get
		{
			return requestHost;
		}
		set
		{
			requestHost = value;
		}
	}

	[Inject]
	internal SocialChatPresenter MessageBox
	{
		private get
		{
			return messageBox;
		}
		set
		{
			messageBox = value;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PartyGUIMediator sessionStore;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ServiceContext requestHost;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SocialChatPresenter messageBox;

	private string sessionId;

	/// <summary>
	/// Returns this so the id can be set inline before Execute.
	/// </summary>
	public ICommand WithSessionId(string id)
	{
		sessionId = id;
		return this;
	}

	public void Execute()
	{
		TaskRunner.Instance.Run(JoinFlow);
	}

	private IEnumerator JoinFlow()
	{
		// This request comes from the injected factory, while the later two come from RequestHost
		// cast to IServiceRequestFactory; that cast throws if RequestHost doesn't implement the
		// interface.
		CustomGameSessionRequest sessionRequest = RequestFactory.Create<CustomGameSessionRequest>();
		TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);
		yield return sessionTask;
		if (!sessionTask.succeeded)
		{
			ErrorReporter.pdf(sessionTask.behaviour);
			yield break;
		}
		GameSessionSnapshot sessionResponse = sessionTask.result;
		// A SessionRetrieved or a PlayerIsInvitedOnly result stops the flow here, each with its
		// own message.
		if (sessionResponse.sessionResponse == CustomGameSessionRetrieveResponse.SessionRetrieved)
		{
			MessageBox.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715706)));
			yield break;
		}
		if (sessionResponse.sessionResponse == CustomGameSessionRetrieveResponse.PlayerIsInvitedOnly)
		{
			MessageBox.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715668)));
			yield break;
		}
		InviteRequest inviteRequest = ((IServiceRequestFactory)RequestHost).Create<InviteRequest>();
		TaskService<JoinResultCode> inviteTask = new TaskService<JoinResultCode>(inviteRequest);
		yield return inviteTask;
		if (!inviteTask.succeeded)
		{
			ErrorReporter.pdf(inviteTask.behaviour);
			yield break;
		}
		// Rejected and Unavailable each stop the flow with their own message; any other code
		// continues to the membership check.
		if (inviteTask.result == JoinResultCode.Rejected)
		{
			MessageBox.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458715739)));
			yield break;
		}
		if (inviteTask.result == JoinResultCode.Unavailable)
		{
			MessageBox.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716574)));
			yield break;
		}
		CheckMembershipRequest joinRequest = ((IServiceRequestFactory)RequestHost).Create<CheckMembershipRequest>();
		TaskService<InviteRequestResponse> joinTask = new TaskService<InviteRequestResponse>(joinRequest);
		yield return joinTask;
		if (!joinTask.succeeded)
		{
			ErrorReporter.pdf(joinTask.behaviour);
			yield break;
		}
		InviteRequestResponse joinResult = joinTask.result;
		// Any non-null membership response stops the join with a message; only null proceeds.
		if (joinResult != null)
		{
			MessageBox.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716634)));
			yield break;
		}
		// Reached only when all three requests succeeded and none of the blocking results came
		// back.
		SessionStore.TryJoinParty(sessionId, null, null);
	}
}
