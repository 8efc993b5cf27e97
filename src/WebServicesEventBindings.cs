/// <summary>
/// Pairs each web services event interface with its handler: the developer message, the custom
/// game's refresh, configuration, kick, declined invitation, leader and invitation, the
/// brawl's unlock, and maintenance.
/// </summary>
internal sealed class WebServicesEventBindings : BindingsBase, IPhotonEventDispatcher
{
	public WebServicesEventBindings()
	{
		Bind<IEventHandler5, DevMessageEventListener>();
		Bind<GameNameChangedEvent, CustomGameRefreshHandler>();
		Bind<CustomGameConfigChangedEvent, CustomGameConfigChangedListener>();
		Bind<IEventHandler2, KickedFromSessionEvent>();
		Bind<CustomGameInvitationDeclinedEvent, CustomGameDeclinedInvitationListener>();
		Bind<LeaderChangedEvent, CustomGameLeaderChangedListener>();
		Bind<GameCreatedEvent, CustomGameInvitationListener>();
		Bind<UnlockCompletedSignal, BrawlUnlockCompletedListener>();
		Bind<MaintenanceModeEventHandler, MaintenanceModeEventHandler>();
	}
}
