using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Base of the Photon commands that answer with a plain success or a failure: builds the
/// operation, sorts the response into success or server error, retries a failed send up to
/// RetryCount times, and routes failures to the answer.
/// </summary>
internal abstract class PhotonCommandBase : IServiceRequest, IAnswerOnComplete
{
    protected IServiceAnswer answer;
    protected ServiceBehaviour ServerErrorState;
    private int retries;

    protected abstract short Priority();
    protected abstract byte RetryCount();
    protected abstract byte GetOperationCode();
    protected abstract OperationRequest CreateOperationRequest();
    public abstract void Execute();

    protected PhotonCommandBase(string title, string message, int code)
    {
        // The main behaviour re-runs Execute, so a retry from the error dialog sends the same
        // request again.
        ServerErrorState = new ServiceBehaviour(title, message, code) { MainBehaviour = Execute };
    }

    public IServiceRequest SetAnswer(IServiceAnswer serviceAnswer)
    {
        answer = serviceAnswer;

        return this;
    }

    /// <summary>
    /// Whether the request may only go out on an authenticated connection.
    /// </summary>
    public virtual bool RequiresAuth()
    {
        return false;
    }

    /// <summary>
    /// Sees every response, a refusal too, before it is sorted. An exception thrown here fails the
    /// request.
    /// </summary>
    public virtual void HandleOperationResponse(OperationResponse response)
    {
    }

    /// <summary>
    /// Reads the result of a successful response. An exception thrown here fails the request.
    /// </summary>
    public virtual void HandleResponse(OperationResponse response)
    {
    }

    /// <summary>
    /// Called by the connection with the server's answer: return code 0 is a success, any other
    /// code is a server error reported to the answer.
    /// </summary>
    public void Receive(OperationResponse response)
    {
        try
        {
            HandleOperationResponse(response);
            if (response.ReturnCode == 0)
                HandleResponse(response);
        }
        catch (Exception exception)
        {
            FailWith(exception);
            return;
        }

        if (response.ReturnCode != 0)
        {
            ServerErrorState.reasonID = ServiceReasonCode.STR_REASON_CODE_SERVER_ERROR;
            ServerErrorState.errorCode = response.ReturnCode;
            FailWith(new Exception(StringLookup.Lookup(1458805064) + GetOperationCode() + StringLookup.Lookup(1458804885) + GetType()));
            return;
        }

        retries = 0;

        Succeed();
    }

    /// <summary>
    /// Reports a success to the answer; a typed request passes its parsed result instead.
    /// </summary>
    protected virtual void Succeed()
    {
        if (answer != null && answer.succeed != null)
            answer.succeed();
    }

    /// <summary>
    /// The answer that failures go to.
    /// </summary>
    protected virtual IServiceFailedAnswer FailureAnswer()
    {
        return answer;
    }

    public OperationRequest BuildRequest()
    {
        OperationRequest request = CreateOperationRequest();
        request.OperationCode = GetOperationCode();

        if (request.Parameters == null)
            request.Parameters = new Dictionary<byte, object>();

        return request;
    }

    /// <summary>
    /// A send that fails is tried again while retries are left; after that the failure goes to the
    /// answer.
    /// </summary>
    public void OnSendFailed(Exception exception)
    {
        if (retries < RetryCount())
        {
            retries++;
            Execute();
            return;
        }

        ServerErrorState.reasonID = ServiceReasonCode.STR_REASON_CODE_IMPOSSIBLE_TO_SEND_MESSAGE;
        FailWith(exception ?? new Exception(StringLookup.Lookup(1458805243)));
    }

    public void OnConnectionFailed(bool timedOut, Exception exception)
    {
        ServerErrorState.serverReason = StringLookup.Lookup(1458805215);
        ServerErrorState.reasonID = timedOut
            ? ServiceReasonCode.STR_REASON_CODE_TIME_OUT
            : ServiceReasonCode.STR_REASON_CODE_CLIENT_HAS_BEEN_DISCONNECTED;

        FailWith(exception ?? new Exception(StringLookup.Lookup(1458805041)));
    }

    protected virtual void FailWith(Exception exception)
    {
        retries = 0;

        // With no failure callback set, the failure is only logged.
        IServiceFailedAnswer failure = FailureAnswer();
        if (failure != null && failure.failed != null)
            ServerErrorState.Failed(exception, failure, true);
        else
            Utility.Console.LogError(string.Format(StringLookup.Lookup(1458805009), GetType()));
    }
}
