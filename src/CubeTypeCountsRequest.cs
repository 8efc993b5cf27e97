internal sealed class CubeTypeCountsRequest : ServiceRequestBase9<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, uint>>, ICubeCountRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, uint>> {
	public CubeTypeCountsRequest () : base (StringLookup.Lookup (1458746903), StringLookup.Lookup (1458810331), 3){
	}

	protected override byte GetOperationCode (){
		return 108;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest (){
		ExitGames.Client.Photon.OperationRequest returnedObject = new ExitGames.Client.Photon.OperationRequest ();
		returnedObject.OperationCode = GetOperationCode ();
		return returnedObject;
	}
	public override void  Execute (){
		// Counts are fetched from the server only once per session. Later calls answer straight
		// from GlobalState.cubeCounts without a round trip.
		if (GlobalState.cubeCounts == null) {
			base.Execute();
		} else if (GetAnswer() != null && GetAnswer().succeed != null) {
			GetAnswer().succeed (new Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, uint> (GlobalState.cubeCounts));
		}
	}

	protected override Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, uint> ParseResponse (ExitGames.Client.Photon.OperationResponse opRes){
		System.Collections.Generic.Dictionary<CubeTypeID, uint> quantities = new System.Collections.Generic.Dictionary<CubeTypeID, uint> ();
		foreach (System.Collections.Generic.KeyValuePair<string, ExitGames.Client.Photon.Hashtable>info in (System.Collections.Generic.Dictionary<string, ExitGames.Client.Photon.Hashtable>)opRes.Parameters [(byte)1]) {
			uint id;
			// Keys arrive as hexadecimal strings. Parsing uses the invariant culture so that the
			// result does not depend on the device locale. An unparsable key aborts the whole
			// parse.
			if (!uint.TryParse (info.Key, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out id)) {
				throw new System.Exception (StringLookup.Lookup (1458810160));
			}
			ExitGames.Client.Photon.Hashtable phquantity = info.Value;
			uint supply = System.Convert.ToUInt32 (phquantity [(object)StringLookup.Lookup (1458759676)]);
			uint used;
			// The used field is optional in the response, and a missing entry counts as zero used.
			if (phquantity.ContainsKey ((object)StringLookup.Lookup (1458810117))) {
				used = System.Convert.ToUInt32 (phquantity [(object)StringLookup.Lookup (1458810117)]);
			} else {
				used = 0;
			}
			// Add throws if two keys parse to the same ID, for example "0A" and "a".
			quantities.Add ((CubeTypeID)id, supply - used);
		}
		// Caching here means later Execute calls skip the server.
		GlobalState.cubeCounts = quantities;
		return new Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, uint> (GlobalState.cubeCounts);
	}
}
