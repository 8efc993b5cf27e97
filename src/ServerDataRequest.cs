using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerDataRequest : ServiceRequestBase9<QualityLevelSplitter>, QualityLevelRequest, IServiceRequest, IAnswerOnComplete<QualityLevelSplitter> {
	/// <summary>
	/// Operation 104 sends no parameters. The reply must contain parameter 1 as a dictionary of
	/// hashtables, or the cast throws.
	/// </summary>
	public ServerDataRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458811341), 0) {
	}

	protected override byte GetOperationCode() {
		return 104;
	}

	protected override OperationRequest CreateOperationRequest() {
		return new OperationRequest { OperationCode = GetOperationCode() };
	}

	protected override QualityLevelSplitter ParseResponse(OperationResponse response) {
		Dictionary<string, Hashtable> data = (Dictionary<string, Hashtable>)response.Parameters[1];
		return new QualityLevelSplitter(data);
	}
}
