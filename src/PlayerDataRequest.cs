/// <summary>
/// Sends operation 94 carrying a player's id and name plus the trimmed text of a Resources text
/// asset. Inject must run before the request is built, because CreateOperationRequest reads
/// playerInfo. Inject keeps its own PlayerInfo, copying only Id and Name from the one it is given.
/// </summary>
internal sealed class PlayerDataRequest : QuitOnErrorCommand, DevAddReportToItem, Svelto.ServiceLayer.IServiceRequest<PlayerInfo> {
    PlayerInfo playerInfo;

    public PlayerDataRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637), 0) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 94;
    }

    public void Inject(PlayerInfo a) {
        this.playerInfo = new PlayerInfo();
        this.playerInfo.Id = a.Id;
        this.playerInfo.Name = a.Name;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        ExitGames.Client.Photon.OperationRequest a = new ExitGames.Client.Photon.OperationRequest();
        a.OperationCode = this.GetOperationCode();
        a.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        a.Parameters[94] = this.playerInfo.Id;
        a.Parameters[9] = this.playerInfo.Name;
        // Parameter 99 is an empty string when the asset cannot be loaded as a TextAsset, so the
        // request still goes out.
        a.Parameters[99] = this.LoadResourceText();
        return a;
    }

    private string LoadResourceText() {
        UnityEngine.TextAsset a = UnityEngine.Resources.Load(StringLookup.Lookup(1458749331)) as UnityEngine.TextAsset;
        if (a != null) {
            return a.text.Trim();
        }

        return string.Empty;
    }
}
