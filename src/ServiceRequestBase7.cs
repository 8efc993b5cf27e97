/*
 * Base for Photon-backed service requests. Subclasses supply the operation code, the response
 * parameter key, the server error code that gets logged, and the request body, and they handle
 * success. BuildRequest assembles the operation, and HandleResponse routes replies to OnSuccess or
 * the server-error path. Send, connection and server failures all end in FailWith, which hands the
 * shared ServiceBehaviour to the registered failure answer.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal abstract class ServiceRequestBase7 : PhotonRequestBase2, IAnswerOnFail, IServiceRequest
{
    protected IServiceFailedAnswer answer;
    protected ServiceBehaviour     serviceBehaviour;

    protected ServiceBehaviour ServerErrorState
    {
        get { return serviceBehaviour; }
    }

    protected abstract byte GetOperationCode();
    protected abstract byte GetParameterKey();
    protected abstract short GetServerErrorCode();
    public abstract void Execute();
    protected virtual OperationRequest CreateOperationRequest()
    {
        return CreateRequest();
    }

    // Requests build their operation under one of these names.
    protected virtual OperationRequest CreateRequest()
    {
        return BuildOperationRequest();
    }

    protected virtual OperationRequest BuildOperationRequest()
    {
        throw new System.NotSupportedException(GetType().Name + " builds no operation request");
    }
    protected abstract void OnSuccess(OperationResponse response);

    protected ServiceRequestBase7(string title, string message, int code)
    {
        // Retrying re-runs Execute, and the alternative choice quits the application.
        serviceBehaviour = new ServiceBehaviour(title, message, code) { MainBehaviour = Execute };
        serviceBehaviour.SetAlternativeBehaviour(UnityEngine.Application.Quit, StringLookup.Lookup(1458736218));
    }

    public IServiceRequest SetAnswer(IServiceFailedAnswer failedAnswer)
    {
        answer = failedAnswer;

        return this;
    }

    public virtual bool IsRetryable
    {
        get { return false; }
    }

    public virtual void HandleResponse(OperationResponse response)
    {
        switch (response.ReturnCode)
        {
            // Return codes -2 and -3 throw with the server's debug text instead of going through
            // the failure answer.
            case -2:
            case -3:
                throw new Exception(response.DebugMessage);
            default:
                // A successful response without the subclass's parameter key throws; a non-zero
                // return code goes to the server error path.
                if (response.ReturnCode == 0 && !response.Parameters.ContainsKey(GetParameterKey()))
                    throw new Exception(StringLookup.Lookup(1458805163));

                if (response.ReturnCode != 0)
                    HandleServerError(response);
                else
                    OnSuccess(response);
                return;
        }
    }

    public OperationRequest BuildRequest()
    {
        OperationRequest request = CreateOperationRequest();
        // The operation code is set after the subclass builds the request, replacing any code it
        // set. Callers always get a non-null parameter dictionary.
        request.OperationCode = GetOperationCode();

        if (request.Parameters == null)
            request.Parameters = new Dictionary<byte, object>();

        return request;
    }

    public void OnSendFailed(Exception exception)
    {
        serviceBehaviour.reasonID = ServiceReasonCode.STR_REASON_CODE_IMPOSSIBLE_TO_SEND_MESSAGE;
        FailWith(new Exception(StringLookup.Lookup(1458805243)));
    }

    public void OnConnectionFailed(bool timedOut, Exception exception)
    {
        serviceBehaviour.serverReason = StringLookup.Lookup(1458805215);
        // Timeout and lost connection differ only in the reason code. A null exception is replaced
        // so FailWith always receives one.
        serviceBehaviour.reasonID = timedOut
            ? ServiceReasonCode.STR_REASON_CODE_CONNECTION_TIMEOUT
            : ServiceReasonCode.STR_REASON_CODE_CONNECTION_LOST;

        FailWith(exception ?? new Exception(StringLookup.Lookup(1458805041)));
    }

    protected virtual void FailWith(Exception exception)
    {
        // Without both a failure answer and its callback the error is only logged, and the caller
        // is not told.
        if (answer != null && answer.failed != null)
            serviceBehaviour.Failed(exception, answer, true);
        else
            Utility.Console.LogError(string.Format(StringLookup.Lookup(1458805009), GetType()));
    }

    protected void HandleServerError(OperationResponse response)
    {
        serviceBehaviour.reasonID = ServiceReasonCode.STR_REASON_CODE_SERVER_ERROR;
        serviceBehaviour.errorCode = response.ReturnCode;
        // The GUID code is reset to empty first. It becomes the debug message only when the return
        // code equals the subclass's server error code, which also goes to the error logger. Other
        // positive codes go to the console; negative codes and empty debug text are not logged.
        serviceBehaviour.guidParameterCode = string.Empty;

        if (!string.IsNullOrEmpty(response.DebugMessage))
        {
            string text = string.Format(StringLookup.Lookup(1458805105), GetType().Name, response.DebugMessage);

            if (response.ReturnCode == GetServerErrorCode())
            {
                serviceBehaviour.guidParameterCode = response.DebugMessage;
                Logger.LogError(text, string.Empty, (string)null, (Dictionary<string, string>)null);
            }
            else if (response.ReturnCode > 0)
            {
                Utility.Console.Log(text);
            }
        }

        FailWith(new Exception(StringLookup.Lookup(1458805064) + GetOperationCode() + StringLookup.Lookup(1458804885) + GetType()));
    }

    protected virtual void OnCleanup()
    {
    }
}
