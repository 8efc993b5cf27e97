/*
 * Sends a cached request with no parameters, parses the response's hashtable parameter into a
 * reader, and marks itself done once a parse succeeds.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Requests room data from the game server.
/// </summary>
sealed class RoomDataRequest : CachedOperation<HashtableValueReader>, ICachedRequest, GarageSlotLimitRequest
{
	bool _hasCompleted;

	/// <summary>
	/// Constructor
	/// </summary>
	public RoomDataRequest()
		: base( StringLookup.Lookup( 1458746903 ), StringLookup.Lookup( 1458811259 ), 3 )
	{
	}

	#region public functions

	protected override byte GetOperationCode()
	{
		return 73;
	}

	public bool isDone
	{
		get { return _hasCompleted; }
	}

	void SetTaskCompletion( bool isComplete )
	{
		_hasCompleted = isComplete;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest() { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
	}

	protected override HashtableValueReader ParseResponse( OperationResponse operationResponse )
	{
		// A missing value or one that is not a Hashtable stops the parse here, before isDone is
		// set.
		HashtableValueReader reader = new HashtableValueReader( (Hashtable)operationResponse.Parameters[ 193 ] );

		SetTaskCompletion( true );
		return reader;
	}

	/// <summary>
	/// This is an explicit interface member, so it can only be reached through ICachedRequest; it
	/// drops the cached response.
	/// </summary>
	void ICachedRequest.ClearCache()
	{
		ClearCachedResponse();
	}

	#endregion
}
