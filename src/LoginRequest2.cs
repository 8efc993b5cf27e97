/// <summary>
/// Builds a Photon operation 3 request from chat parameters. Inject copies the title and
/// description, and CreateOperationRequest sends them under keys 7 and 2. If Inject has not run
/// first, both values go out as null.
/// </summary>
internal sealed class LoginRequest2 : ServerActionCommand, ChatServiceRequest, Svelto.ServiceLayer.IServiceRequest<ChatRequestParams>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest {
	string name;
	string value;
	public LoginRequest2() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458747972), (byte) 0) {}
	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode ()
	{
		return (byte) 3;
	}

	/// <summary>
	/// Keeps only Title and Description; other fields of the parameters are not used.
	/// </summary>
	public void Inject (ChatRequestParams parameters)
	{
		name = parameters.Title;
		value = parameters.Description;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest ()
	{
		ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
		request.OperationCode = GetOperationCode();
		System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>();
		parameters.Add((byte) 7, (object) name);
		parameters.Add((byte) 2, (object) value);
		request.Parameters = parameters;
		return request;
	}
}
