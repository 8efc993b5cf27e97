/*
 * Builds a service request that sends a fixed operation code with an empty parameter dictionary.
 * Its two text values come from string lookups, and it passes 0 to the base.
 */
using Simulation.Matchmaking;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class DisconnectRequest : QuitOnErrorCommand, EmailCaptureRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
	public DisconnectRequest() : base(StringLookup.Lookup(1458814093), StringLookup.Lookup(1458814189), 0)
	{
	}
	
	protected override byte GetOperationCode()
	{
		return 131;
	}
	
	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new global::System.Collections.Generic.Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}
}
