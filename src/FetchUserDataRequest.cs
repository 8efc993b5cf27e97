/*
 * Photon request with operation code 59 that sends the injected user name under parameter key 65.
 * It reads parameter 66 of the reply as a JoinResultCode. isDone turns true once a reply is parsed
 * or the request fails, so callers can poll it. Inject must be called before the request is built.
 */
using System;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class FetchUserDataRequest : RequestBase2<JoinResultCode>, InviteRequest, ITask, IServiceRequest<string>, IAnswerOnComplete<JoinResultCode>, IServiceRequest, IAbstractTask
{
    private string _userName;

    private bool _isDone;

    public FetchUserDataRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830989), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 59;
    }

    protected override JoinResultCode ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        System.Collections.Generic.Dictionary<byte, object> parameters = operationResponse.Parameters;
        // If key 66 is missing or holds another type, this line throws and SetDone below is not
        // reached.
        JoinResultCode result = (JoinResultCode)parameters[66];
        this.SetDone(true);
        return result;
    }

    protected override void FailWith(Exception e)
    {
        // Marks the request done before the base handles the failure, so polling also ends on
        // errors.
        this.SetDone(true);
        base.FailWith(e);
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.OperationCode = this.GetOperationCode();
        ExitGames.Client.Photon.OperationRequest operationRequest2 = operationRequest;
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>();
        parameters.Add(65, this._userName);
        operationRequest2.Parameters = parameters;
        return operationRequest;
    }

    public void Inject(string id)
    {
        this._userName = id;
    }

    public bool isDone
    {
        get
        {
            return this._isDone;
        }
    }

    private void SetDone(bool done)
    {
        this._isDone = done;
    }
}
