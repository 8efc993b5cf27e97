/*
 * The constructor registers which handler type serves each chat-related interface: sanctions,
 * members joining or leaving a channel, and player state updates.
 */
using Svelto.ECS;

internal sealed class GameBindings : BindingsBase, ChatEventSource, IBindingsContract
{
    public GameBindings()
    {
        this.Bind<ISanctionEventHandler, SanctionEventReceiver>();
        this.Bind<ChannelMemberJoinedEvent, PlayerJoinedRoomEventHandler>();
        this.Bind<ChannelMemberLeftEvent, PlayerLeftRoomEventHandler>();
        this.Bind<IChatHandler, PlayerStateUpdateHandler>();
    }
}
