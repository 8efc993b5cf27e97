/*
 * A service request for a single uint that caches the first answer in GlobalState.PendingUserId.
 * Execute sends the request only while that value is unset. After that it hands the cached value
 * straight to the success callback. ParseResponse reads response parameter 68 and stores it in the
 * cache.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;

internal sealed class GetCachedIdTask : ServiceRequestBase9<uint>, CostRequest
{
	public GetCachedIdTask() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810257), 0) { }

	protected override byte GetOperationCode() { return 60; }

	public override void Execute()
    {
        uint? _mapCode = GlobalState.PendingUserId;
        if(!_mapCode.HasValue)
        {
            base.Execute();
        }
        else
        {
            GetAnswer().succeed.Invoke(GlobalState.PendingUserId.Value);
        }
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>()
			{
			},
			OperationCode = GetOperationCode()
		};
	}

	protected override uint ParseResponse(OperationResponse _response)
	{
		var _mapCode = System.Convert.ToUInt32(_response.Parameters[(byte)68]);
		GlobalState.PendingUserId = _mapCode;
		return _mapCode;
	}
}
