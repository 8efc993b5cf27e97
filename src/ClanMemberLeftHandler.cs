/*
 * Handles the social event whose code EventCode returns: it reads the string in parameter 31,
 * drops that key from SessionCache.lookupByKey, and passes the remaining endpoints to Dispatch
 * twice, once as a copied array and once through ToArray.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class ClanMemberLeftHandler : SocialEventCommand<ServerEndpoint[]>, IEventSubscriber, IDataReceiver<ServerEndpoint[]>, IEventSource
{ 
    protected override void HandleEvent(EventData eventData)
    {
        string clanName = (string)eventData.Parameters[(byte)31];
        if (SessionCache.lookupByKey.ContainsKey(clanName))
        {
            SessionCache.lookupByKey.Remove(clanName);
        }
        ServerEndpoint[] state = new ServerEndpoint[SessionCache.lookupByKey.Count];
        SessionCache.lookupByKey.Values.CopyTo(state, 0);
        Dispatch(state);
        Dispatch(EnumerableExtensions.ToArray<string, ServerEndpoint>(SessionCache.lookupByKey.Values));
    }

    public override SocialEventCode EventCode()
    {
        return SocialEventCode.ClanInviteCancelled;
    }
}
