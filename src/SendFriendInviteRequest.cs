internal sealed class SendFriendInviteRequest : RequestBase2<System.Collections.Generic.IList<Friend>>, FriendLookupRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<Friend>>, Svelto.ServiceLayer.IServiceRequest {
    private string friendName;
    public SendFriendInviteRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830923), 0) {
    }
    public void Inject(string name) {
        this.friendName = name;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        ExitGames.Client.Photon.OperationRequest request;
        request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = this.GetOperationCode();
        System.Collections.Generic.Dictionary<byte, object> parameters;
        parameters = new System.Collections.Generic.Dictionary<byte, object>();
        parameters[(byte)1] = this.friendName;
        request.Parameters = parameters;
        return request;
    }
    protected override System.Collections.Generic.IList<Friend> ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        string name;
        name = (string)((System.Collections.Generic.Dictionary<byte, object>)response.Parameters)[(byte)1];
        // With no cached friend list, the response is not merged; a full friend list request is
        // sent with this request's answer, and null is returned.
        if ((object)SessionCache.friends != null) {
            int index;
            index = -1;
            for (int i = 0; i < SessionCache.friends.Count; i++) {
                if (SessionCache.friends[i].Name == name) {
                    Utility.Console.LogWarning(StringLookup.Lookup(1458766260));
                    SessionCache.friends[i].InviteStatus = FriendInviteStatus.InviteSent;
                    index = i;
                    break;
                }
            }
            // A name not yet cached is added with the default invite status, and its index is
            // taken from the end of the list.
            if (index == -1) {
                SessionCache.friends.Add(new Friend(name, default(FriendInviteStatus)));
                index = SessionCache.friends.Count - 1;
            }
            // The clan name is optional in the response and is only overwritten when key 31 is
            // present.
            if (((System.Collections.Generic.Dictionary<byte, object>)response.Parameters).ContainsKey((byte)31)) {
                SessionCache.friends[index].ClanName = (string)((System.Collections.Generic.Dictionary<byte, object>)response.Parameters)[(byte)31];
            }
            ExitGames.Client.Photon.Hashtable flags;
            // Key 9 and both flag entries are read without checks, so a response missing them
            // throws.
            flags = (ExitGames.Client.Photon.Hashtable)((System.Collections.Generic.Dictionary<byte, object>)response.Parameters)[(byte)9];
            SessionCache.friends[index].SetFlagCount(new FlagCountMessage((bool)flags[StringLookup.Lookup(1458747091)], (int)flags[StringLookup.Lookup(1458746918)]));
            // Returns a read-only view over the cached list, so later changes to the cache show
            // through it.
            return SessionCache.friends.AsReadOnly();
        }
        Utility.Console.LogWarning(StringLookup.Lookup(1458766312));
        ((ServiceRequestBase7)new GetFriendsRequest()).SetAnswer(this.GetAnswer()).Execute();
        return null;
    }
    protected override void FailWith(System.Exception exception) {
        serviceBehaviour.reasonID = null;
        // The localized error text is looked up by the SocialReason name of the current error
        // code, with the invited name put into its placeholder.
        serviceBehaviour.serverReason = StringTableBase<StringTable>.Instance.GetReplaceString(((SocialReason)serviceBehaviour.errorCode).ToString(), StringLookup.Lookup(1458703191), this.friendName);
        base.FailWith(exception);
    }
    protected override byte GetOperationCode() {
        return (byte)0;
    }
}
