using ExitGames.Client.Photon;

/// <summary>
/// Leaves the player's party with operation code 13; once the answer arrives the cached party is
/// emptied and the empty roster is published.
/// </summary>
internal sealed class LeavePartyCommand : ServiceCommandBase, LeavePartyRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
    public LeavePartyCommand() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830295), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 13;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }

    public override void HandleResponse(OperationResponse response)
    {
        SessionCache.currentSession = null;
        SessionCache.serviceCache = new RosterList();
        GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
    }
}
