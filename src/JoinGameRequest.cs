/*
 * A chat request object: Inject stores the channel entry, BuildOperationRequest copies its fields
 * into a join operation, and ParseResponse turns the reply's channel table into a PlatoonInfo.
 * Inject must run before the request is built, since the entry is read only at that point.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using ChatServiceLayer.Photon;

/// <summary>
/// Joins the chat channel of the injected name, type and password; the server answers with the
/// channel's name, type and members.
/// </summary>
internal sealed class JoinGameRequest : ChatRequestBase<PlatoonInfo>, IJoinGameRequest, IServiceRequest<ResourceEntry2>, IAnswerOnComplete<PlatoonInfo>, IServiceRequest
{
    private ResourceEntry2 entry;

    public JoinGameRequest() : base(StringLookup.Lookup(1458747434), StringLookup.Lookup(1458747393), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatOperationCode.JoinChatChannel;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)ChatParameterCode.ChannelName] = entry.key;
        parameters[(byte)ChatParameterCode.ChannelType] = entry.channelType;
        // The entry's path field travels as the channel password.
        parameters[(byte)ChatParameterCode.Password] = entry.path;
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = parameters
        };
    }

    protected override PlatoonInfo ParseResponse(OperationResponse response)
    {
        // The reply must hold the channel info parameter as a Hashtable; a missing key or a value
        // of another type throws here.
        return PlatoonInfo.FromHashtable((Hashtable)response.Parameters[(byte)ChatParameterCode.ChannelInfo]);
    }

    public void Inject(ResourceEntry2 data)
    {
        entry = data;
    }
}
