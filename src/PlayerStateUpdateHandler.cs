/// <summary>
/// Handles the chat PlayerStateUpdate event by unpacking three parameters into a MenuEntryData and
/// passing it to the base Dispatch.
/// </summary>
internal sealed class PlayerStateUpdateHandler : ChatEventHandlerBase<MenuEntryData>, IChatHandler, IDataReceiver<MenuEntryData>, IEventSource {
    [System.Runtime.CompilerServices.SpecialName]
    public override ChatServiceLayer.Photon.ChatEventCode EventCode() {
        return ChatServiceLayer.Photon.ChatEventCode.PlayerStateUpdate;
    }

    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData) {
        // Parameters 3, 22 and 23 are cast directly. A missing key throws KeyNotFoundException,
        // and a value of another type throws InvalidCastException.
        string userName = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[3];
        string stateValue = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[22];
        ItemSource itemSource = (ItemSource)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[23];
        Dispatch(new MenuEntryData(userName, stateValue, itemSource));
    }
}
