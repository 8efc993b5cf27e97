using System;
using ExitGames.Client.Photon;

/// <summary>
/// A request handed to a server connection's queue: the connection asks it for the operation to
/// send, and hands it the server's response or the failure of the send or of the connection.
/// </summary>
internal sealed class ServiceRegistration
{
	private readonly Func<OperationRequest> build;
	private readonly Action<OperationResponse> respond;
	private readonly Action<bool, Exception> fail;

	public ServiceRegistration(ServiceRequestBase7 request)
	{
		build = request.BuildRequest;
		respond = request.HandleResponse;
		fail = request.OnConnectionFailed;
	}

	public ServiceRegistration(PhotonCommandBase request)
	{
		build = request.BuildRequest;
		respond = request.Receive;
		fail = request.OnConnectionFailed;
	}

	public ServiceRegistration(Func<OperationRequest> build, Action<OperationResponse> respond, Action<bool, Exception> fail)
	{
		this.build = build;
		this.respond = respond;
		this.fail = fail;
	}

	public OperationRequest GetOperationRequest()
	{
		return build();
	}

	public void OnResponse(OperationResponse response)
	{
		respond(response);
	}

	/// <summary>
	/// A timeout fails the request as a timed-out connection, any other error as a lost one.
	/// </summary>
	public void OnFailure(Exception exception)
	{
		fail(exception is TimeoutException, exception);
	}
}
