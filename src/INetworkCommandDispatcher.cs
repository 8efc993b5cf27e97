/*
 * Routes NetworkEvents in several shapes: two overloads pair the event with an
 * IDispatchableCommand, the generic one limited to MessageBase types, three variants carry a
 * MessageBase, and one carries typed data with a raw byte payload.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;

interface INetworkCommandDispatcher
{
    void DispatchNetworkCommand(NetworkEvent networkEvent, IDispatchableCommand command);
    void DispatchNetworkCommand<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase;
    void DispatchCommandOne(NetworkEvent networkEvent, MessageBase message);
    void DispatchCommandTwo(NetworkEvent networkEvent, MessageBase message);
    void DispatchCommandThree(NetworkEvent networkEvent, MessageBase message);
    void DispatchPayloadCommand<T>(NetworkEvent networkEvent, T data, byte[] payload);
}
