/*
 * A Photon request that sends one boolean flag. Inject stores the flag, and CreateOperationRequest
 * packs it under parameter key 20 with operation code 4.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SetFlagRequest2 : PhotonRequestBase, IFlagRequest, IServiceRequest<bool>
{
	private bool _flag;

	public SetFlagRequest2()
	: base(StringLookup.Lookup(1458761611), StringLookup.Lookup(1458761727), 0) { }

	public void Inject(bool flag)
	{
		_flag = flag;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		// If Inject was never called, the field keeps its default, so false is sent.
		dictionary.Add(20, _flag);
		Dictionary<byte, object> operationParameters = dictionary;
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = operationParameters
		};
	}

	protected override byte GetOperationCode()
	{
		return 4;
	}
}
