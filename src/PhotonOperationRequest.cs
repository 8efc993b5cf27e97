/*
 * Requests game room settings with a parameterless operation of code 0 and parses the reply into
 * an ItemSlot. It relies on the CachedOperation base for response caching, and ClearCache clears
 * that cached response.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

internal sealed class PhotonOperationRequest : CachedOperation<ItemSlot>, GameModeRequest2, IServiceRequest, IAnswerOnComplete<ItemSlot>
{
	public PhotonOperationRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458805319), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 0;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override ItemSlot ParseResponse(OperationResponse response)
	{
		// Parameter 168 holds the result code; only OK replies read the settings Hashtable at 189,
		// and others yield null settings.
		GameModeResultCode resultCode = (GameModeResultCode)response[168];
		if (resultCode == GameModeResultCode.OK)
		{
			GameRoomSettings settings = new GameRoomSettings();
			settings.Load((ExitGames.Client.Photon.Hashtable)response[189]);
			return new ItemSlot(resultCode, settings);
		}
		return new ItemSlot(resultCode, null);
	}

	void GameModeRequest2.ClearCache()
	{
		this.ClearCachedResponse();
	}
}
