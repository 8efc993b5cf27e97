/*
 * Renames an entity over Photon. Inject supplies the id and the new name, and
 * CreateOperationRequest sends them under operation code 46. ParseResponse then writes the new
 * name into GlobalState.EntityById and returns it. Inject must be called before the request is
 * built.
 */
using System.Collections.Generic;

class SetPlayerNameRequest : ServiceRequestBase9<string>,
    RenameRobotRequest,
    Svelto.ServiceLayer.IServiceRequest<NamedId>,
    Svelto.ServiceLayer.IAnswerOnComplete<string>
{
    public SetPlayerNameRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813484), 0)
    {
    }

    NamedId _controllerProxy;
    
    protected override byte GetOperationCode()
    {
		return 46;
    }

    public void Inject(NamedId Invocation)
    {
		_controllerProxy = Invocation;
    }

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
		ExitGames.Client.Photon.OperationRequest Request = new ExitGames.Client.Photon.OperationRequest();
		Request.Parameters = new Dictionary<byte, object>();
		// The id is converted to Int32 for parameter 45, and the name goes under parameter 42.
		Request.Parameters[45] =
            System.Convert.ToInt32(_controllerProxy.id);
		Request.Parameters[42] =
            _controllerProxy.Name;
		Request.OperationCode = GetOperationCode();
		return Request;
    }

    protected override string ParseResponse ( ExitGames.Client.Photon.OperationResponse response )
    {
		// Both the stored and the returned name come from the injected value, not from the
		// response.
		GlobalState.EntityById[_controllerProxy.id].name=_controllerProxy.Name;

        return _controllerProxy.Name;
    }
}
