/*
 * Sends operation 12 with an empty request and, on any response, clears
 * SessionCache.currentSession before passing the response on to the base handler. isDone becomes
 * true after either a response or a failure.
 */
using System;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.Context;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ClearSessionRequest : ServiceCommandBase, LobbyCreateRequest, ITask, IServiceRequest, IAnswerOnComplete, IAbstractTask
{
	private bool done;

	public ClearSessionRequest() : base("WebServicesRequest", "PartyPlayerSelfLeave", 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 12;
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	public override void HandleOperationResponse(OperationResponse response)
	{
		// The session is cleared before the base handler runs, so anything that handler triggers
		// already sees no session.
		SessionCache.currentSession = null;
		this.SetDone(true);
		base.HandleOperationResponse(response);
	}

	protected override void FailWith(Exception exception)
	{
		base.FailWith(exception);
		this.SetDone(true);
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest();
	}
}
