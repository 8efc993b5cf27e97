/*
 * Sends an operation naming an inviter and, on reply, merges the returned member into the
 * session's cached roster. Inject must set the inviter name before the request is built, because
 * the name travels as parameter 1. The reply handler then publishes the roster on the global event
 * bus.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using SocialServiceLayer.Photon;

sealed class FetchPlatoonRequest : ServiceCommandBase, JoinPartyRequest, IServiceRequest<string>, IAnswerOnComplete, IServiceRequest
{
    public FetchPlatoonRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766180), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 10;
    }

    public void Inject(string inviterName)
    {
        _inviterName = inviterName;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[1] = _inviterName;
        return request;
    }

    public override void HandleResponse(OperationResponse response)
    {
        Dictionary<byte, object> parameters = response.Parameters;
        string platoonId = DictionaryParameterExtensions.GetParameter<string>(parameters, SocialParameterCode.PlatoonId);
        PlayerQueueEntry member = DictionaryParameterExtensions.GetParameter<PlayerQueueEntry>(parameters, SocialParameterCode.PlatoonMember);

        // A cached roster that exists and reports IsNew is kept. Otherwise a fresh roster for the
        // returned platoon is started, with the local user as its first member in Ready status.
        if (SessionCache.serviceCache == null || !SessionCache.serviceCache.IsNew())
        {
            string userName = Authentication.User.Instance().Username;
            SessionCache.serviceCache = new RosterList(platoonId, userName);
            SessionCache.serviceCache.AddMember(new PlayerQueueEntry(userName, PlayerQueueEntry.PlayerStatus.Ready, new FlagCountMessage(false, 0), 0L));
        }

        SessionCache.serviceCache.AddMember(member);
        // Subscribers receive the Clone() result, not the cached roster instance.
        GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
    }

    string _inviterName;
}
