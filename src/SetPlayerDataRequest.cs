/*
 * Stores an injected string-keyed dictionary as the session's user data and sends it to the server
 * as parameter 30 of operation 25.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SetPlayerDataRequest : ServiceCommandBase, SetPrivacyRequest, IServiceRequest<Dictionary<string, object>>, IAnswerOnComplete, IServiceRequest
{
	public SetPlayerDataRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458767027), 0) {}

	protected override byte GetOperationCode()
	{
		return 25;
	}

	public void Inject(Dictionary<string, object> value)
	{
		_serverInfo = value;
	}

	public override void Execute()
	{
		// Inject must run before Execute; otherwise a null dictionary is both cached and sent.
		if (SessionCache.userData == null)
			SessionCache.userData = new Dictionary<string, object>();
		// The session cache is updated before base.Execute sends the request, not after any reply.
		SessionCache.userData = _serverInfo;
		base.Execute();
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[30] = _serverInfo;
		request.Parameters = dictionary;
		request.OperationCode = GetOperationCode();
		return request;
	}

	private Dictionary<string, object> _serverInfo;
}
