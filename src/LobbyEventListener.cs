/// <summary>
/// A Photon lobby event router that registers itself with the singleton chat service when it is
/// constructed.
/// </summary>
internal sealed class LobbyEventListener : PhotonEventRouter<LobbyServiceLayer.Photon.LobbyEventCode> {
    public LobbyEventListener(IEngineRegistry engineRegistry) : base(engineRegistry) {
        ChatSingleton.GetInstance().GetChatService().Register(this);
    }
}
