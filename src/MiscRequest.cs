using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the chat server for the channels that the user is subscribed to (GetSubscribedChannels),
/// which the chat's channel list adds after the joined ones. It reads them as ListEntriesRequest
/// does, and fails with the same message.
/// </summary>
internal sealed class MiscRequest : ChatRequestBase<IEnumerable<PlatoonInfo>>, IMiscRequest, IServiceRequest, IAnswerOnComplete<IEnumerable<PlatoonInfo>>
{
	public MiscRequest() : base(StringLookup.Lookup(1458748292), StringLookup.Lookup(1458748371), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return (byte)ChatServiceLayer.Photon.ChatOperationCode.GetSubscribedChannels;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest();
	}

	protected override IEnumerable<PlatoonInfo> ParseResponse(OperationResponse response)
	{
		List<PlatoonInfo> result = new List<PlatoonInfo>();
		if (response.Parameters.ContainsKey((byte)ChatServiceLayer.Photon.ChatParameterCode.SubscribedChannels))
		{
			foreach (Hashtable entry in (Hashtable[])response.Parameters[(byte)ChatServiceLayer.Photon.ChatParameterCode.SubscribedChannels])
			{
				result.Add(PlatoonInfo.FromHashtable(entry));
			}
		}
		return result;
	}
}
