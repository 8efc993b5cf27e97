/*
 * Drives the brawl details screen as a HUD state: the view given to SetBrawlDetailsView is shown
 * or hidden by the sync calls, and StartupRoutine builds a provider, binds it to the view and
 * loads details behind a loading lock. After that first load, an unlock-completed signal refreshes
 * the provider and reloads language data, then the details if the unlock reported no error. A
 * failed load shows a dialog whose first action loads again. StartBrawl leaves for the play screen
 * and runs the brawl entry command with the provider's game mode.
 */
using System.Collections;
using Mothership.GUI;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class BrawlDetailsPresenter2 : IHudState, IWaitForFrameworkDestruction, IComponent
{
	private BrawlDetailsView brawlDetailsView;

	private BrawlDetailsProvider brawlDetailsProvider;

	private EventDispatcher4 unlockDispatcher;

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal GuiScreenService GuiNavigator { private get; set; }

	[Inject]
	internal ClanMessageSource DataSource { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	[Inject]
	internal LoadingScreenController ScreenLock { private get; set; }

	[Inject]
	internal LocalizationListener FrameworkEvents { private get; set; }

	[Inject]
	internal BrawlDetailsPresenter ViewBinder { private get; set; }

	/// <summary>
	/// Every view access goes through here and gets null until SetBrawlDetailsView is called, so
	/// that call must come before StartupRoutine or any of the visibility calls other than
	/// IsSynced.
	/// </summary>
	private BrawlDetailsView GetView()
	{
		return brawlDetailsView;
	}

	internal void SetBrawlDetailsView(BrawlDetailsView view)
	{
		brawlDetailsView = view;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.BrawlDetails;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.FullScreen;
	}

	public void SetOwner(bool value)
	{
	}

	/// <summary>
	/// False both when no view has been set and when its game object is inactive, so it turns true
	/// once GetSyncState has activated it.
	/// </summary>
	public bool IsSynced()
	{
		return GetView() != null && GetView().gameObject.activeSelf;
	}

	public ScreenResult GetSyncState()
	{
		GetView().gameObject.SetActive(value: true);
		return ScreenResult.Successful;
	}

	/// <summary>
	/// Deactivates the view's game object as a side effect and always answers true.
	/// </summary>
	public bool IsOwner()
	{
		GetView().gameObject.SetActive(value: false);
		return true;
	}

	/// <summary>
	/// The provider gets its placeholder image and a refresh request before PopulateDetails binds
	/// it to the view. The unlock and localization handlers are added only after LoadDetails has
	/// run to its end.
	/// </summary>
	public IEnumerator StartupRoutine()
	{
		brawlDetailsProvider = new BrawlDetailsProvider(RequestFactory);
		brawlDetailsProvider.SetPlaceholderImage(GetView().fallbackBrawlImage);
		brawlDetailsProvider.RequestRefresh();
		ViewBinder.PopulateDetails(GetView(), brawlDetailsProvider);
		yield return LoadDetails();
		unlockDispatcher = DataSource.GetRecord();
		unlockDispatcher.Subscribe<UnlockCompletedSignal, bool>(OnUnlockCompleted, null);
		FrameworkEvents.localizeCallback += OnLocalizationChanged;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		FrameworkEvents.localizeCallback -= OnLocalizationChanged;
	}

	/// <summary>
	/// Runs on each localization change after startup and sends one RefreshData message through the
	/// view's signal chain.
	/// </summary>
	private void OnLocalizationChanged()
	{
		GetView().signalChain.DeepBroadcast(new GenericComponentMessage(MessageType.RefreshData, StringLookup.Lookup(1458758665), string.Empty));
	}

	/// <summary>
	/// The refresh is requested at once, while the reload runs as a separate task, so this handler
	/// returns without waiting for it.
	/// </summary>
	private void OnUnlockCompleted(bool error)
	{
		brawlDetailsProvider.RequestRefresh();
		TaskRunner.Instance.Run(ReloadBrawlData(error));
	}

	/// <summary>
	/// Language data is always reloaded first; details follow only when error is false, so error
	/// true stops after the language step.
	/// </summary>
	private IEnumerator ReloadBrawlData(bool error)
	{
		yield return LoadingCoroutines.LoadLanguageCoroutine(RequestFactory, ScreenLock);
		if (!error)
		{
			yield return LoadDetails();
		}
	}

	/// <summary>
	/// Shows the loading lock, then waits on the provider: success hides it in OnDetailsLoaded,
	/// while failure hides it and opens a dialog whose first action is RetryLoadDetails and whose
	/// second is DoNothing. Show and hide use the same lookup key.
	/// </summary>
	private IEnumerator LoadDetails()
	{
		ScreenLock.Show(StringLookup.Lookup(1458712380), false);
		yield return brawlDetailsProvider.LoadDetailsRoutine(OnDetailsLoaded, delegate
		{
			ScreenLock.Hide(StringLookup.Lookup(1458712380));
			ErrorReporter.pdg(new DialogOptions(StringLookup.Lookup(1458712976), StringLookup.Lookup(1458713085) + GetType().Name, Localization.Get(StringLookup.Lookup(1458751941), true), Localization.Get(StringLookup.Lookup(1458747609), true), RetryLoadDetails, DoNothing), null, true);
		});
	}

	private void OnLoadDetailsFailed(ServiceBehaviour serviceBehaviour)
	{
		ScreenLock.Hide(StringLookup.Lookup(1458712380));
		ErrorReporter.pdg(new DialogOptions(StringLookup.Lookup(1458712976), StringLookup.Lookup(1458713085) + GetType().Name, Localization.Get(StringLookup.Lookup(1458751941), true), Localization.Get(StringLookup.Lookup(1458747609), true), RetryLoadDetails, DoNothing), null, true);
	}

	private void OnDetailsLoaded()
	{
		ScreenLock.Hide(StringLookup.Lookup(1458712380));
	}

	internal void OnPlayScreenRequested()
	{
		ShowPlayScreen();
	}

	/// <summary>
	/// The screen switch happens before the entry command is built, and the command gets the
	/// provider's game mode before Execute.
	/// </summary>
	internal void StartBrawl()
	{
		GuiNavigator.HideCurrentScreen(true);
		GuiNavigator.ShowScreen(GuiScreens.PlayScreen);
		BrawlEntryFlowCommand command = CommandFactory.Build<BrawlEntryFlowCommand>();
		GameModeType gameMode = brawlDetailsProvider.GetData<GameModeType>(11, 0);
		command.WithGameMode(gameMode);
		command.Execute();
	}

	private void ShowPlayScreen()
	{
		GuiNavigator.HideCurrentScreen(true);
		GuiNavigator.ShowScreen(GuiScreens.PlayScreen);
	}

	/// <summary>
	/// Starts a fresh LoadDetails on the task runner, so each retry shows the lock again and can
	/// fail into another dialog.
	/// </summary>
	private void RetryLoadDetails()
	{
		TaskRunner.Instance.Run(LoadDetails());
	}

	/// <summary>
	/// Second action of the failed-load dialog; choosing it starts no retry.
	/// </summary>
	private static void DoNothing()
	{
	}
}
