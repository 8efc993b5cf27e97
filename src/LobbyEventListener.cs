internal sealed class LobbyEventListener : PhotonEventRouter<LobbyServiceLayer.Photon.LobbyEventCode> {
    public LobbyEventListener(IEngineRegistry engineRegistry) : base(engineRegistry) {
        // Registers this listener with the chat service as it is constructed.
        ChatSingleton.GetInstance().GetChatService().__n33cf81027055f6259bd2f05b(this);
    }
}
