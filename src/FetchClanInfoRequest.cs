/// <summary>
/// Fetches the player's clan info with operation 43 and caches it in SessionCache.currentClan. Once
/// the cache is filled, later requests answer from it without contacting the server. The done flag
/// becomes true on each outcome: a cached answer, a parsed response or a failure.
/// </summary>
internal sealed class FetchClanInfoRequest : RequestBase2<SocialServiceLayer.ClanInfo>, ClanInfoRequest, Svelto.ServiceLayer.IServiceRequest {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool done;

    public FetchClanInfoRequest() : base(StringLookup.Lookup(1458830472), StringLookup.Lookup(1458830569), 0) {
    }

    public bool isDone {
        get {
            return this.done;
        }
    }

    private void SetDone(bool a) {
        this.done = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 43;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest();
    }

    protected override SocialServiceLayer.ClanInfo ParseResponse(ExitGames.Client.Photon.OperationResponse a) {
        this.SetDone(true);
        // A response without parameter 31 yields null and leaves the cache untouched; once 31 is
        // present, parameters 32 and 34 are read without a check.
        if (!a.Parameters.ContainsKey(31)) {
            return null;
        }

        string b = (string)a.Parameters[31];
        string c = (string)a.Parameters[32];
        SocialServiceLayer.ClanType g = (SocialServiceLayer.ClanType)a.Parameters[34];
        // Filling the cache here makes the next Execute take the cached branch.
        SessionCache.currentClan = new SocialServiceLayer.ClanInfo(b, c, g, 1);
        return SessionCache.currentClan;
    }

    public override void Execute() {
        if (SessionCache.currentClan != null) {
            this.SetDone(true);
            // On the cached path, the success callback runs only when an answer exists and has one
            // set.
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null) {
                this.GetAnswer().succeed(SessionCache.currentClan);
            }
        }
        else {
            base.Execute();
        }
    }

    protected override void FailWith(System.Exception a) {
        this.SetDone(true);
        base.FailWith(a);
    }
}
