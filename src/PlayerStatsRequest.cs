internal sealed class PlayerStatsRequest : ServiceRequestBase9<IntBounds>, IPlayerStatsRequest, Svelto.ServiceLayer.IServiceRequest<int>, Svelto.ServiceLayer.IAnswerOnComplete<IntBounds> {
	int _gridIndex;

	public PlayerStatsRequest () : base (StringLookup.Lookup (1458756945), StringLookup.Lookup (1458804637), 0){
	}

	/// <summary>
	/// Must be called before Execute, since BuildRequest sends the stored grid index, which is 0
	/// otherwise.
	/// </summary>
	public void Inject (int gridIndex) {
		_gridIndex = gridIndex;
	}

	protected override byte GetOperationCode (){
		return 91;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest (){
		ExitGames.Client.Photon.OperationRequest returnedObject = new ExitGames.Client.Photon.OperationRequest ();
		returnedObject.OperationCode = GetOperationCode ();
		returnedObject.Parameters = new System.Collections.Generic.Dictionary<byte, object> ();
		returnedObject.Parameters [(byte)94] = _gridIndex;
		return returnedObject;
	}

	protected override IntBounds ParseResponse (ExitGames.Client.Photon.OperationResponse opRes){
		ExitGames.Client.Photon.Hashtable data = opRes.Parameters [(byte)96] as ExitGames.Client.Photon.Hashtable;
		// The response holds both bounds in one hashtable. A missing key or a non-int value makes
		// the cast throw.
		return new IntBounds () {
			MinValue = (int)data [StringLookup.Lookup (1458806129)],
			MaxValue = (int)data [StringLookup.Lookup (1458806126)]
		};
	}
}
