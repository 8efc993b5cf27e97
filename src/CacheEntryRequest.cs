/*
 * Asks the server to drop a cached entry by key and removes the same key from the local session
 * cache when the response arrives. Inject must set the key before the request is created, because
 * operation 45 sends that key as parameter 1.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class CacheEntryRequest : ServiceCommandBase, DisbandRequest, IServiceRequest<string>, IAnswerOnComplete, IServiceRequest
{
	private string key;

	public CacheEntryRequest() : base(StringLookup.Lookup(1458830132), StringLookup.Lookup(1458830088), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 45;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>()
		{
			{1, this.key}
		};
		OperationRequest OperationRequest0 = new OperationRequest()
		{
			OperationCode = GetOperationCode(),
			Parameters = parameters
		};
		return OperationRequest0;
	}

	public override void HandleOperationResponse(OperationResponse i_rejectedData)
	{
		// The local entry is removed before the base handler runs, so anything the base handler
		// triggers already sees the cache without the key.
		if (SessionCache.itemsByKey.ContainsKey(this.key))
		{
			SessionCache.itemsByKey.Remove(this.key);
		}

		base.HandleOperationResponse(i_rejectedData);
	}

	public void Inject(string key)
	{
		this.key = key;
	}
}
