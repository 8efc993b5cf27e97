/*
 * Declares dispatch keyed by NetworkEvent in several shapes: with an IDispatchableCommand, with a
 * MessageBase alone, with an int or int array alongside the message, and with typed data plus a
 * byte payload.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;

interface INetworkEventDispatcher
{
    void DispatchNetworkEvent(NetworkEvent networkEvent, IDispatchableCommand command);
    /// <summary>
    /// T is constrained to MessageBase, yet no value of type T is passed, so the type argument
    /// alone selects the message type.
    /// </summary>
    void DispatchNetworkEvent<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase;
    void DispatchIntEvent(NetworkEvent networkEvent, int value, MessageBase message);
    void DispatchIntArrayEvent(NetworkEvent networkEvent, int[] values, MessageBase message);
    void DispatchEvent(NetworkEvent networkEvent, MessageBase message);
    void DispatchIntEventAlt(NetworkEvent networkEvent, int value, MessageBase message);
    void DispatchIntEventSecond(NetworkEvent networkEvent, int value, MessageBase message);
    void DispatchIntArrayEventAlt(NetworkEvent networkEvent, int[] values, MessageBase message);
    void DispatchEventAlt(NetworkEvent networkEvent, MessageBase message);
    void DispatchIntEventThird(NetworkEvent networkEvent, int value, MessageBase message);
    void DispatchEventThird(NetworkEvent networkEvent, MessageBase message);
    void DispatchIntEventFourth(NetworkEvent networkEvent, int value, MessageBase message);
    /// <summary>
    /// Unlike the generic DispatchNetworkEvent, this method puts no constraint on T, and the raw
    /// bytes travel next to the typed data.
    /// </summary>
    void DispatchPayloadEvent<T>(NetworkEvent networkEvent, T data, byte[] payload);
}
