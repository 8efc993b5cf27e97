using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Base of the requests to the chat server. Execute queues the request on the chat connection; its
/// answer gets the parsed response, or, when the server returns an error or the request fails, the
/// error given here, whose retry executes the request again.
/// </summary>
internal abstract class ChatRequestBase<T> : IServiceRequest, IAnswerOnComplete<T>
{
	private readonly ServiceBehaviour behaviour;
	private IServiceAnswer<T> answer;

	protected ChatRequestBase(string errorTitle, string errorBody, int errorCode)
	{
		behaviour = new ServiceBehaviour(errorTitle, errorBody, errorCode) { MainBehaviour = Execute };
	}

	protected abstract byte GetOperationCode();

	protected abstract OperationRequest BuildOperationRequest();

	protected abstract T ParseResponse(OperationResponse response);

	public IServiceRequest SetAnswer(IServiceAnswer<T> answer)
	{
		this.answer = answer;
		return this;
	}

	protected IServiceAnswer<T> serviceAnswer()
	{
		return answer;
	}

	public virtual void Execute()
	{
		SharedState.GetInstance().Register(new ServiceRegistration(GetOperationRequest, OnResponse, (timedOut, exception) => OnFailure(exception)));
	}

	/// <summary>
	/// The request to send, under this request's operation code.
	/// </summary>
	internal OperationRequest GetOperationRequest()
	{
		OperationRequest request = BuildOperationRequest();
		request.OperationCode = GetOperationCode();
		return request;
	}

	internal void OnResponse(OperationResponse response)
	{
		if (response.ReturnCode != 0)
		{
			behaviour.errorCode = response.ReturnCode;
			OnFailure(new Exception(response.DebugMessage));
			return;
		}
		T result = ParseResponse(response);
		if (answer != null && answer.succeed != null)
		{
			answer.succeed(result);
		}
	}

	internal void OnFailure(Exception exception)
	{
		behaviour.Failed(exception, answer, false);
	}
}
