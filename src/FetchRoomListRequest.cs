/*
 * Fetches the room list through a cached operation and builds a JsonByteArrayList from the string
 * in response parameter 1. isDone becomes true once a response has been parsed. Completing through
 * ManifestService clears the cached response, so the next fetch reads fresh data.
 */
using ExitGames.Client.Photon;
using Svelto.Tasks;

internal sealed class FetchRoomListRequest : CachedOperation<JsonByteArrayList>, ManifestService, Svelto.Tasks.ITask, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<JsonByteArrayList>, Svelto.Tasks.IAbstractTask
{
	public FetchRoomListRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810563), 3)
	{
	}
	
	public bool isDone { get { return this._isDone; } }
	
	private void SetDone(bool done)
	{
		this._isDone = done;
	}
	
	protected override byte GetOperationCode()
	{
		return 37;
	}
	/// <summary>
	/// Clears only the cached response. isDone stays as it was.
	/// </summary>
	void ManifestService.Complete()
	{
		base.ClearCachedResponse();
	}
	
	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new global::System.Collections.Generic.Dictionary<byte, object>()
		};
	}
	
	/// <summary>
	/// Parameter 1 must be present and must be a string, or the cast fails. Only a successful parse
	/// sets isDone.
	/// </summary>
	protected override JsonByteArrayList ParseResponse(OperationResponse response)
	{
		string text = (string)response.Parameters[1];
		JsonByteArrayList roomList = new JsonByteArrayList(text);
		this.SetDone(true);
		return roomList;
	}
	private bool _isDone;
}
