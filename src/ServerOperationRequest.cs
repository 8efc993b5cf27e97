/// <summary>
/// Sends operation 30 to the server with an empty parameter dictionary; it takes no input, so the
/// request is the same every time it is built.
/// </summary>
sealed class ServerOperationRequest : QuitOnErrorCommand, EmailCheckRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
	public ServerOperationRequest() : base(StringLookup.Lookup(1458814276), StringLookup.Lookup(1458814127), 0)
	{
	}
	protected override byte GetOperationCode()
	{
		return (byte)30;
	}
	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest
		{
			Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}
}
