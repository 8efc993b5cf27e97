/// <summary>
/// Sends a game mode key to the server as Photon operation 102 and turns the reply into a bool. The
/// key stored by SetGameModeKey is serialized when CreateOperationRequest runs, so it should be set
/// before the request executes.
/// </summary>
internal sealed class GameModeRequest : ServiceRequestBase9<bool>, IPhotonOperation3, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<bool> {
	GameModeKey gameModeKey;
	public GameModeRequest() : base(StringLookup.Lookup(1458814276), StringLookup.Lookup(1458814127), (byte) 0) {}
	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode ()
	{
		return (byte) 102;
	}

	public void SetGameModeKey (GameModeKey key)
	{
		gameModeKey = key;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest ()
	{
		ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
		request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
		((System.Collections.Generic.Dictionary<byte, object>) request.Parameters).Add((byte) 134, (object) SerializeGameModeKey(gameModeKey));
		request.OperationCode = GetOperationCode();
		return request;
	}

	/// <summary>
	/// Packs the key into four bytes in a fixed order: the type cast to one byte, then the ranked,
	/// brawl and custom-game flags, since BinaryWriter writes each bool as one byte.
	/// </summary>
	static byte[] SerializeGameModeKey (GameModeKey key)
	{
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter((System.IO.Stream) stream))
			{
				writer.Write((byte) key.type);
				writer.Write(key.IsRanked);
				writer.Write(key.IsBrawl);
				writer.Write(key.IsCustomGame);
				return stream.ToArray();
			}
		}
	}

	protected override bool ParseResponse (ExitGames.Client.Photon.OperationResponse response)
	{
		// Reads reply parameter 111; a reply without that key makes the Dictionary indexer throw
		// KeyNotFoundException.
		bool result = System.Convert.ToBoolean(((System.Collections.Generic.Dictionary<byte, object>) response.Parameters)[(byte) 111]);
		return result;
	}
}
