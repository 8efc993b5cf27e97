/// <summary>
/// Connects over TCP as a ChatService2 peer with fixed connection settings, and adds an Easy
/// Anti-Cheat challenge-response step before the base authentication. SendAuthRequest is overridden
/// to send operation 18 instead of authenticating directly. A successful response to 18 carries a
/// Base64 token, which ClientAuth answers into a buffer that is sent back as operation 19. Only
/// when 19 succeeds does the base SendAuthRequest run, and the auth data it sends is extended here
/// with the current user's session id. Return code 10 on any response goes to HandleError instead
/// of the base handler.
/// </summary>
internal sealed class AntiCheatPeer : ChatService2 {
    public AntiCheatPeer() : base(ExitGames.Client.Photon.ConnectionProtocol.Tcp) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetMasterServerAddress() {
        return StringLookup.Lookup(1458749938);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetApplicationName() {
        return StringLookup.Lookup(1458828101);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetLobbyName() {
        return StringLookup.Lookup(1458827941);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetApplicationVersion() {
        return StringLookup.Lookup(1458747653);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMaxQueueLength() {
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetTimeoutMilliseconds() {
        return 3000;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetChannelCount() {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override float GetSendInterval() {
        return 1f;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetCompressionLevel() {
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetPriority() {
        return 50;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetDisconnectTimeoutMilliseconds() {
        return 10000;
    }

    public override void OnOperationResponse(ExitGames.Client.Photon.OperationResponse a) {
        // A failed operation 18 skips the challenge step and falls through to the checks below and
        // the base handler.
        if (a.OperationCode == 18 && a.ReturnCode == 0) {
            string r = DictionaryParameterExtensions.GetParameter<string>(a.Parameters, (System.Enum)SinglePlayerServiceLayer.Photon.SinglePlayerParameterCode.EacTokenString);
            byte[] t = System.Convert.FromBase64String(r);
            // Fixed 128-byte buffer that WriteChallengeResponse fills; the whole buffer is
            // Base64-encoded into parameter 12, so its length sets what the server receives.
            byte[] c = new byte[128];
            EasyAntiCheat.Client.ClientAuth.ClientAuth w = new EasyAntiCheat.Client.ClientAuth.ClientAuth();
            w.WriteChallengeResponse(t, c);
            ExitGames.Client.Photon.OperationRequest b = new ExitGames.Client.Photon.OperationRequest();
            b.OperationCode = 19;
            ExitGames.Client.Photon.OperationRequest x = b;
            System.Collections.Generic.Dictionary<byte, object> g = new System.Collections.Generic.Dictionary<byte, object>();
            g.Add(12, System.Convert.ToBase64String(c));
            x.Parameters = g;
            // A false return from SendRequest is treated as fatal: it throws with the lobby name
            // appended to the message instead of waiting for a reply.
            if (!this.SendRequest(b, false)) {
                throw new System.Exception(StringLookup.Lookup(1458747690) + this.GetLobbyName());
            }
        }
        if (a.OperationCode == 19 && a.ReturnCode == 0) {
            // Calls the base implementation rather than this class's override, because the
            // override would send operation 18 and start the handshake again.
            base.SendAuthRequest();
        }
        // Checked for every operation code, including 18 and 19; the early return keeps code 10
        // responses away from the base handler.
        if (a.ReturnCode == 10) {
            this.HandleError(new System.Exception(StringLookup.Lookup(1458814965)));
            return;
        }

        base.OnOperationResponse(a);
    }

    protected override string BuildAuthData() {
        // Appends a separator string and the user's session id to whatever the base class builds.
        return base.BuildAuthData() + StringLookup.Lookup(1458709787) + Authentication.User.Instance().SessionId;
    }

    protected override void SendAuthRequest() {
        ExitGames.Client.Photon.OperationRequest a = new ExitGames.Client.Photon.OperationRequest();
        // First step of the handshake; the reply is handled in OnOperationResponse under code 18.
        a.OperationCode = 18;
        if (!this.SendRequest(a, false)) {
            throw new System.Exception(StringLookup.Lookup(1458747690) + this.GetLobbyName());
        }
    }

    protected override void JoinDefaultRoom() {
        Utility.Console.Log(StringLookup.Lookup(1458827916));
        ExitGames.Client.Photon.LoadBalancing.RoomOptions a = new ExitGames.Client.Photon.LoadBalancing.RoomOptions();
        // Joins or creates a room named after the base room name plus a fixed suffix, using
        // default RoomOptions; the second log line is written only when the operation was sent.
        if (this.OpJoinOrCreateRoom(this.GetRoomName() + StringLookup.Lookup(1458827972), a, null, null)) {
            Utility.Console.Log(StringLookup.Lookup(1458827830));
        }
    }
}
