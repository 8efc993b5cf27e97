/// <summary>
/// Fetches the public chat channel names. Execute answers at once from GlobalState.CachedNames when
/// it is set; otherwise the base request sends an empty operation with the GetPublicChannelNames
/// code. ParseResponse stores the returned ChannelNames array in that shared cache before returning
/// it, so later requests skip the round trip.
/// </summary>
internal sealed class StringTableRequest : ChatRequestBase<string[]>, IRequestMarker
{
    public StringTableRequest() : base(StringLookup.Lookup(1458747493),
                                StringLookup.Lookup(1458748340),
                                0)
    {
    }

    public override void Execute()
    {
        if (GlobalState.CachedNames != null)
        {
            serviceAnswer().succeed(GlobalState.CachedNames);
            return;
        }

        base.Execute();
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatServiceLayer.Photon.ChatOperationCode.GetPublicChannelNames;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest();
    }

    protected override string[] ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        GlobalState.CachedNames = (string[])operationResponse.Parameters[(byte)ChatServiceLayer.Photon.ChatParameterCode.ChannelNames];

        return GlobalState.CachedNames;
    }
}
