/// <summary>
/// Registers seven interface-to-implementation pairs on construction, each through Bind with the
/// interface type first and the concrete handler class second; it does nothing else.
/// </summary>
internal sealed class GameEngineBindings : BindingsBase, IEngineRegistry, IBindingsContract
{
    public GameEngineBindings()
    {
        this.Bind<IBattleFoundHandler, BattleFoundEventHandler>();
        this.Bind<IEventHandler, JoinQueueErrorHandler>();
        this.Bind<IConnectionTestHandler, ConnectionTestEventHandler>();
        this.Bind<IRoomListHandler, RoomListHandler>();
        this.Bind<IEventListener, BattleCancelledEventHandler>();
        this.Bind<ILobbyEventHandler, InQueueErrorHandler>();
        this.Bind<IEventHandler4, BattleJoinErrorHandler>();
    }
}
