/// <summary>
/// Game context installer that fills the base class's binding hooks. BindExtraServices registers
/// presenters, controllers and services in the container, mostly as singles bound to interface or
/// base types, plus one pause-menu instance built from the context state. WorldMusicController is
/// bound both as IChatHandler2 and to itself. BindUiServices adds one more single binding,
/// InitializeListeners builds LeaderFXController, and the other hooks are left empty.
/// </summary>
internal sealed class GameInstaller3 : GameContextBase {
	public GameInstaller3() {
	}
	protected override void BindExtraServices() {
		GetContainer().Bind<GameContextRoot>().AsInstance<PauseMenuPresenter2>(new PauseMenuPresenter2(GetContextState()));
		GetContainer().BindSelf<LeaderFXController>();
		GetContainer().BindSelf<ObserverHub>();
		GetContainer().BindSelf<PitModeLeaderboardPresenter>();
		GetContainer().Bind<IInventoryProvider>().AsSingle<NotificationEvents>();
		GetContainer().Bind<ArenaBuildStateBase>().AsSingle<ArenaBuildState>();
		GetContainer().Bind<IFrameworkLifecycle>().AsSingle<FrameworkBootstrap>();
		GetContainer().Bind<ISimpleEventSource>().AsSingle<BuildCommand>();
		GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>();
		GetContainer().Bind<SocialChatPresenter>().AsSingle<SocialChatService>();
		GetContainer().Bind<IChatHandler2>().AsSingle<WorldMusicController>();
		GetContainer().BindSelf<WorldMusicController>();
	}
	protected override void BindUiServices() {
		GetContainer().Bind<WeaponsStartup>().AsSingle<GameplayStateBridge>();
	}
	protected override void RegisterExtraNodes() {
	}
	protected override void InitializeEngines() {
	}
	protected override void InitializeViews() {
	}
	protected override void InitializeListeners() {
		GetContainer().Build<LeaderFXController>();
	}
}
