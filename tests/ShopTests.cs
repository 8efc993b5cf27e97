/*
 * Runs the hub's shop-side screens and services against a WebServer installed as
 * PhotonServer.Current, which replies to each operation code from handlers the test supplies. The
 * constructor clears the static GlobalState, signs in a user and binds the common services in one
 * Svelto container per test. Each test binds its own extra classes, sets its server answers, and
 * builds what it checks. It then pumps engine frames with Run or RunUntil until a condition holds,
 * and asserts. Dispose resets the shared services, runs three more frames, and restores the
 * previous server and the cleared state, so tests in the EngineHost collection don't see each
 * other's leftovers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.Context.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// The hub's jobs of the shop side, each through its own classes as the hub's container joins them,
// against a web services' server that answers what the test gives it.
[Collection("EngineHost")]
public class ShopTests : IDisposable
{
    /// <summary>
    /// Installed as PhotonServer.Current in the constructor; each test fills its answers and reads
    /// asked and last after frames have run.
    /// </summary>
    readonly WebServer server = new WebServer();
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the server that was
    /// current before this test swapped in its own, and Dispose can put it back.
    /// </summary>
    readonly PhotonServer previous = PhotonServer.Current;
    readonly Container container = new Container();

    public ShopTests()
    {
        PhotonServer.Current = server;
        // GlobalState is static and outlives each test instance, so its fields are cleared here
        // and again in Dispose; each test then starts from nulls and a zero timestamp, whatever
        // ran before it in the process.
        GlobalState.PendingRegion = null;
        GlobalState.Network = null;
        GlobalState.CubeRarities = null;
        GlobalState.PendingOffers = null;
        GlobalState.LastTimestamp = 0;
        // Signs in "ann" with a token; the league test's rating map is keyed by this same name.
        Authentication.User.Initialize("ann", null, "token", false, null);
        // The request factory every class built from this container receives; the rewards test
        // also passes it by hand to XpStatsProvider.
        container.Bind<IServiceRequestFactory>().AsInstance(new ItemRelationSetup());
        // Prefabs takes the container, so what it builds is injected from these same bindings.
        container.Bind<IGameObjectFactory>().AsInstance(new Prefabs(container));
        container.Bind<WorldSwitchNotifier>().AsInstance(new Garage());
        // ScreenNavigator and GuiScreenService are both bound to GuiScreenManager2, and each test
        // registers its screens on the navigator built below.
        container.Bind<ScreenNavigator>().AsSingle<GuiScreenManager2>();
        container.Bind<GuiScreenService>().AsSingle<GuiScreenManager2>();
        container.Bind<IModeSwitcher>().AsSingle<CursorModeController>();
        container.BindSelf<HudVisibilityService>();
        container.BindSelf<LoadingScreenController>();
        container.Bind<ITimestampListener>().AsSingle<ServerTimeService>();
        container.Bind<ICubeForgeService>().AsSingle<CubeForgeService>();
        container.Bind<AppConfig>().AsSingle<CubeCountRegistry>();
        // Built last, once every common binding is in place.
        navigator = container.Build<ScreenNavigator>();
    }

    /// <summary>
    /// Assigned only by the constructor; C# allows a readonly field to be declared after the
    /// constructor that sets it.
    /// </summary>
    readonly ScreenNavigator navigator;

    /// <summary>
    /// xUnit calls Dispose after each test, whether it passed or failed, so this cleanup runs even
    /// when an assert throws.
    /// </summary>
    public void Dispose()
    {
        ((ChatService2)SharedServices.GetInstance().GetService()).Reset();
        ((ChatService2)GlobalEventBus.Instance().Registry()).Reset();
        // The frames run after the services are reset and before the previous server returns, so
        // work still queued from the test runs against this test's server, including the Destroy
        // calls Unity defers to the end of a frame.
        for (int frame = 0; frame < 3; frame++)
            EngineHost.RunFrame();
        PhotonServer.Current = previous;
        GlobalState.PendingRegion = null;
        GlobalState.Network = null;
        GlobalState.CubeRarities = null;
        GlobalState.PendingOffers = null;
        GlobalState.LastTimestamp = 0;
        ErrorReporter.pdk();
        Authentication.User.ClearAuthenticationStatus();
    }

    [Fact]
    public void PremiumLoadsItsFactorsAndItsTimeOnTwoOperationsAndAnUnpaidPurchaseGrantsNothing()
    {
        // Operation 11's parameter 15 carries the three values that the first assert expects back
        // from GetBonusAmount, GetBonusMultiplier and GetBonusDuration, in that order.
        server.answers[11] = request => Params(15, new[] { 10, 25, 50 });
        // The asserts expect this answer to leave the timer without premium and with zero time
        // remaining.
        server.answers[15] = request => Params(8, 0, 13, 0, 14, 0, 15, 0, 150, false);
        // The payment stand-in took no money, so no purchase waits for the account.
        server.answers[81] = request => Params(88, new Dictionary<string, ExitGames.Client.Photon.Hashtable>());
        PremiumTimer timer = Build<PremiumTimer>();
        PurchaseSynchronizer purchases = Build<PurchaseSynchronizer>();

        // Frames run until IsReady, so both timer operations are answered before the purchase
        // round begins.
        Run(timer.RunStartupSequence(), () => timer.IsReady());
        // The empty purchase answer raises no event of its own, so the wait only checks that
        // operation 81 was asked.
        purchases.BeginRetry(false);
        RunUntil(() => server.asked.Contains(81));

        // These run after the purchase round, so they show that the empty purchase answer left the
        // loaded factors and the premium state unchanged.
        Assert.Equal(new[] { 10, 25, 50 }, new[] { timer.GetBonusAmount(), timer.GetBonusMultiplier(), timer.GetBonusDuration() });
        Assert.False(timer.IsPremium());
        Assert.Equal(TimeSpan.Zero, timer.GetRemainingTime());
    }

    [Fact]
    public void TheRobotShopIsAScreenThatOpensOnItsShowroomAndItsRobotViewClosesBackToIt()
    {
        bool opened = false;
        // These three classes are bound only for this test; the connected handler's flag is
        // asserted at the end.
        container.BindSelf<NetworkEvents>();
        container.BindSelf<CapacityDispatcher>();
        container.BindSelf<UIntChangeObserver>();
        container.Build<NetworkEvents>().AddConnectedHandler(() => opened = true);
        // The shop root starts inactive; showing the screen is expected to activate it, as the
        // last asserts check.
        GameObject shop = new GameObject("RobotShop");
        shop.SetActive(false);
        RobotShopMainView main = shop.AddComponent<RobotShopMainView>();
        main.showroomView = Child(shop, "Showroom");
        main.modelView = Child(shop, "Robot");
        // The model view starts hidden, so only the showroom is visible when the screen opens.
        main.modelView.SetActive(false);
        container.BindSelf<RobotShopController>();
        // main is injected before the controller is built, so it already holds its dependencies
        // when the controller is created.
        container.Inject(main);
        RobotShopController controller = container.Build<RobotShopController>();
        // The garage is registered first. Its shown flag is set only by SetOwner, so the assert
        // that it is false shows the navigator took ownership from it when the shop opened.
        GarageUnder garage = new GarageUnder();
        navigator.RegisterScreens(new IHudState[] { garage, controller });

        navigator.ShowScreen(GuiScreens.RobotShop);
        // The RobotShopModelView is added only after the switch and is subscribed to the
        // controller by hand, so its close click goes through the controller.
        main.SwitchToModelView();
        RobotShopModelView robot = main.modelView.AddComponent<RobotShopModelView>();
        controller.SubscribeModelView(robot);
        robot.OnCloseClicked();

        // Closing the robot view returns to the showroom without leaving the RobotShop screen.
        Assert.Equal(GuiScreens.RobotShop, navigator.GetCurrentScreen());
        Assert.True(opened);
        Assert.False(garage.shown);
        Assert.True(shop.activeSelf && main.showroomView.activeSelf);
        Assert.False(main.modelView.activeSelf);
        // Unity's Destroy takes effect at the end of a frame; the frames that Dispose runs let it
        // complete.
        UnityEngine.Object.Destroy(shop);
    }

    // A page of the robot shop's list that the server refuses, its error dialog answered with its
    // other button (quit), is reported as failed, and no lists follow it as a success.
    [Fact]
    public void ARobotShopListThatTheServerRefusesIsReportedAsFailedOnly()
    {
        // The dialog is registered with ErrorReporter before the request is made, so the refusal
        // is shown on this dialog.
        GenericErrorDialogue dialog = ErrorDialog();
        container.BindSelf<ListRefreshService>();
        ListRefreshService list = container.Build<ListRefreshService>();
        // These are counters, not flags, so a repeated callback would show as a value above one.
        int failed = 0, listed = 0;

        // The shop shows its loading indicator before it asks for the list.
        container.Build<LoadingScreenController>().Show(StringLookup.Lookup(1458707160), false);
        // This test sets no server answers, so the list's request falls through to PhotonServer's
        // own handler.
        list.Refresh(new ItemSearchFilter(), (added, removed) => listed++, error => failed++);
        RunUntil(() => dialog.isOpen);
        // UICamera.Notify sends OnClick to the cancel button's object, as a click on it would.
        UICamera.Notify(dialog.cancelButton.gameObject, "OnClick", null);
        // The wait needs exactly one failure; a second failure in the same frame would make the
        // condition never hold.
        RunUntil(() => failed == 1);
        // QuitRequested is cleared before the asserts, so even a failing assert leaves the shared
        // host without a pending quit for later tests in the collection.
        EngineHost.QuitRequested = false;
        Assert.Equal(0, listed);
        // The loading state must have ended along with the failure.
        Assert.False(list.IsLoading());
    }

    [Fact]
    public void TheForgeScreenOpensAndForgesACartOnlyWhenTheWalletCoversIt()
    {
        // 0x1A is the cube that the server's maps name "1A"; operation 16 gives it a starting
        // count of 1.
        const uint cube = 0x1A;
        server.answers[16] = request => Params(16, new Dictionary<int, int> { { (int)cube, 1 } });
        server.answers[58] = request => Params(66, new ExitGames.Client.Photon.Hashtable { { StringLookup.Lookup(1458753850), 1 }, { StringLookup.Lookup(1458753833), 0 }, { StringLookup.Lookup(1458809700), true } });
        server.answers[79] = request => Params(1, new Dictionary<string, ExitGames.Client.Photon.Hashtable> { { "1A", Rarity(500) } });
        // Operation 66 answers with the wallet as a long in parameter 74; the answer is replaced
        // below to change the balance between the two synchronizations.
        server.answers[66] = request => Params(74, 300L);
        // The first asserts expect operation 64 never to be asked while the wallet is short; its
        // answer sets "1A" to 3, the count asserted at the end.
        server.answers[64] = request => Params(73, new Dictionary<string, int> { { "1A", 3 } }, 74, 4000L);
        GameObject forgeObject = new GameObject("Forge");
        Mothership.Forge.CubeForge forge = forgeObject.AddComponent<Mothership.Forge.CubeForge>();
        forge.screenType = ScreenType.MainMenu;
        container.BindSelf<CubeForgeScreens>();
        // The forge component is injected, then one frame runs so Unity starts it before its
        // screen component is built and registered.
        container.Inject(forge);
        EngineHost.RunFrame();
        navigator.RegisterScreens(new IHudState[] { Build<ForgeScreenComponent>() });
        ICubeForgeService prices = container.Build<ICubeForgeService>();
        // The registry's OnFrameworkInitialized is called by hand on the next line, before the
        // rarity wait and before the cart is built.
        AppConfig inventory = container.Build<AppConfig>();
        ((Svelto.Context.IWaitForFrameworkInitialization)inventory).OnFrameworkInitialized();
        // Waits until the rarity table from operation 79 lists 0x1A as common, so the forge price
        // is known before the cart is filled.
        Run(prices.GetCubeEnumerator(), () => prices.GetCubeRarity(new CubeTypeID(cube)) == Loot.CubeRarity.Common);
        CubeForgeBasket cart = Build<CubeForgeBasket>();

        navigator.ShowScreen(GuiScreens.ForgeScreen);
        cart.AddItems(new CubeTypeID(cube), 2);
        bool forged = false;
        cart.Synchronize(() => forged = true);
        // The test waits for the wallet request, then runs one more frame so its answer is handled
        // before the asserts.
        RunUntil(() => server.asked.Contains(66));
        EngineHost.RunFrame();

        // 2 at 500 robits is more than the 300 that the wallet holds: nothing is forged.
        Assert.True(forgeObject.activeSelf);
        // asked is a List<byte>, so 64 is cast to byte for DoesNotContain to compare values of the
        // same type.
        Assert.DoesNotContain((byte)64, server.asked);
        // The two cubes stay in the cart when the forge does not go ahead.
        Assert.Equal(2u, cart.GetCountOf(new CubeTypeID(cube)));

        // Answers are looked up per request, so the next wallet request sees 5000, which covers 2
        // × 500 = 1000.
        server.answers[66] = request => Params(74, 5000L);
        cart.Synchronize(() => forged = true);
        RunUntil(() => forged);

        // The cart empties once the forge succeeds.
        Assert.Equal(0u, cart.GetCountOf(new CubeTypeID(cube)));
        // The expected 3 matches both answer 64's count for "1A" and the 1 from operation 16 plus
        // the 2 forged.
        Assert.Equal(3u, inventory.GetCubeCount(new CubeTypeID(cube)));
        UnityEngine.Object.Destroy(forgeObject);
    }

    [Fact]
    public void TheCubeCountsAreSharedBeforeTheCompletionHandlersOfTheirRequestRun()
    {
        // Operation 16 gives cube type 0x2B a count of 7, and this request needs no other answer.
        server.answers[16] = request => Params(16, new Dictionary<int, int> { { 0x2B, 7 } });
        // The request is constructed directly, not through the container.
        ModerationRestrictionsRequest counts = new ModerationRestrictionsRequest();
        uint seen = 0;
        // The handler reads GlobalState.IdRemap when it runs, so it sees 7 only if the answer was
        // stored there before the completion handlers run; otherwise seen stays 0 or the lookup
        // fails.
        counts.OnComplete(done => seen = GlobalState.IdRemap[0x2B]);

        counts.Execute();
        RunUntil(() => counts.isDone);

        Assert.Equal(7u, seen);
    }

    [Fact]
    public void TheRecyclerScreenOpensWithThePremiumBonusOfferedToAPlayerWithoutPremium()
    {
        // Operation 133 answers with 1.5f. Operation 15 gives the same non-premium state as in the
        // premium test, and that state decides which of the two premium objects is shown.
        server.answers[133] = request => Params(133, 1.5f);
        server.answers[15] = request => Params(8, 0, 13, 0, 14, 0, 15, 0, 150, false);
        GameObject recyclerObject = new GameObject("Recycler");
        Mothership.Recycler.CubeRecycler recycler = recyclerObject.AddComponent<Mothership.Recycler.CubeRecycler>();
        recycler.screenType = ScreenType.MainMenu;
        // The four UI fields are children of the recycler object, so all of them start active with
        // it.
        recycler.PremiumBonusButtonLabel = Child(recyclerObject, "Bonus").AddComponent<UILabel>();
        recycler.PremiumBonusActiveLabel = Child(recyclerObject, "Active").AddComponent<UILabel>();
        recycler.GetPremiumGameObject = Child(recyclerObject, "GetPremium");
        recycler.HasPremiumGameObject = Child(recyclerObject, "HasPremium");
        container.BindSelf<PremiumTimer>();
        container.BindSelf<TimeCallbackRegistrar>();
        container.BindSelf<LifecycleCallbackRelay>();
        container.BindSelf<PremiumBonusScreenController>();
        container.Inject(recycler);
        // One frame runs after injection, so Unity starts the recycler before its screen component
        // is built and registered.
        EngineHost.RunFrame();
        navigator.RegisterScreens(new IHudState[] { Build<RecyclerScreenComponent>() });

        navigator.ShowScreen(GuiScreens.RecyclerScreen);
        // Showing the screen leads to operation 15; one more frame after it lets the answer reach
        // the objects checked below.
        RunUntil(() => server.asked.Contains(15));
        EngineHost.RunFrame();

        Assert.Equal(GuiScreens.RecyclerScreen, navigator.GetCurrentScreen());
        Assert.True(recyclerObject.activeSelf);
        // Without premium, the get-premium object stays active and the has-premium object is
        // hidden.
        Assert.True(recycler.GetPremiumGameObject.activeSelf);
        Assert.False(recycler.HasPremiumGameObject.activeSelf);
        UnityEngine.Object.Destroy(recyclerObject);
    }

    [Fact]
    public void APendingCrateShowsOnTheCrateScreenWhichStaysUntilTheCrateIsOpened()
    {
        // The server's own list of pending crates; the operation 78 handler shares it, and the
        // test checks that it ends empty.
        List<string> crates = new List<string> { "crate-1" };
        // Operation 78 both lists and opens crates. Each call removes the ids sent as a string
        // array in parameter 68 and answers with what remains, encoded by CrateList. The first
        // fetch therefore returns crate-1, and opening that crate empties the list.
        server.answers[78] = request =>
        {
            string[] opened = (string[])request.Parameters[68];
            foreach (string crate in opened)
                crates.Remove(crate);
            return Params(68, CrateList(crates));
        };
        // The rarity entry is keyed "1A", matching the cube type 0x1A that CrateList writes into
        // each crate.
        server.answers[79] = request => Params(1, new Dictionary<string, ExitGames.Client.Photon.Hashtable> { { "1A", Rarity(500) } });
        server.answers[133] = request => Params(133, 1f);
        server.answers[15] = request => Params(8, 0, 13, 0, 14, 0, 15, 0, 150, false);
        container.BindSelf<PremiumTimer>();
        container.Bind<ICubeValueProvider>().AsSingle<CubeRarityCatalog>();
        // values is read only by the wait below, to see that the rarity table has loaded.
        ICubeValueProvider values = container.Build<ICubeValueProvider>();
        CrateScreenPresenter presenter = Build<CrateScreenPresenter>();
        GameObject displayObject = new GameObject("Crates");
        displayObject.AddComponent<Animation>();
        OpenSalvageCrateDisplay display = displayObject.AddComponent<OpenSalvageCrateDisplay>();
        GameObject hint = Child(displayObject, "Hint");
        // The hint starts inactive.
        hint.SetActive(false);
        display.cubeInfoPopup = hint.AddComponent<CubeInfoPopupHint>();
        display.openAllButton = Child(displayObject, "OpenAll");
        display.openAllDisabledButton = Child(displayObject, "OpenAllDisabled");
        display.pauseButton = Child(displayObject, "Pause");
        display.buyPremiumButton = Child(displayObject, "BuyPremium");
        display.numCratesLabel = Child(displayObject, "Count").AddComponent<UILabel>();
        container.Inject(display);
        // The hub object becomes the parent of the CubeManager_Crate prefab registered next, which
        // carries one PlaymakerStateMachineIntegration component.
        GameObject hub = new GameObject("Hub");
        ((Prefabs)container.Build<IGameObjectFactory>()).Register("CubeManager_Crate", hub, typeof(PlaymakerStateMachineIntegration));
        navigator.RegisterScreens(new IHudState[] { presenter });

        // The wait ends once the fetch holds a pending crate and the catalog lists 0x1A as common,
        // so the screen has both the crate and its cube's rarity.
        Run(presenter.FetchCratesCoroutine(), () => presenter.HasPendingCrate() && values.GetCubeRarity(new CubeTypeID(0x1A)) == Loot.CubeRarity.Common);
        presenter.ShowCrateScreen(1);
        // Hiding is attempted right after showing; the assert below checks that the screen is
        // still current.
        navigator.HideCurrentScreen(true);

        // The screen won't close while its crate is unopened.
        Assert.Equal(GuiScreens.CrateScreen, navigator.GetCurrentScreen());
        Assert.True(presenter.IsSynced());
        // EndsWith checks only the count, not the text before it.
        Assert.EndsWith(": 1", display.numCratesLabel.text);

        // Opening the crate sends crate-1 to operation 78, and the handler drops it. The empty
        // answer then makes HasPendingCrate false.
        presenter.AdvanceToNextCrate(null);
        RunUntil(() => !presenter.HasPendingCrate());

        Assert.Empty(crates);
        UnityEngine.Object.Destroy(displayObject);
        UnityEngine.Object.Destroy(hub);
    }

    [Fact]
    public void ACodeTypedOnTheCodeScreenThatTheServerRefusesShowsWhyAndClaimsNothing()
    {
        // Parameter 124 carries PromotionResultCode.Expired as an int, and the dialog body is
        // expected to show the PROMOTION_HAS_EXPIRED_PROMOTE_ERROR string from the string table.
        server.answers[107] = request => Params(123, false, 124, (int)PromotionResultCode.Expired, 125, true, 126, 0f, 127, "", 128, "", 133, "", 155, "");
        GenericErrorDialogue dialog = ErrorDialog();
        GameObject codeObject = new GameObject("EnterCode");
        EnterCodeScreen screen = codeObject.AddComponent<EnterCodeScreen>();
        screen.codeInput = Child(codeObject, "Code").AddComponent<UIInput>();
        screen.confirmationPanel = Child(codeObject, "Confirmation");
        // The confirmation panel starts hidden and must stay hidden when the server refuses the
        // code.
        screen.confirmationPanel.SetActive(false);
        screen.confirmationLabel = Child(screen.confirmationPanel, "Label").AddComponent<UILabel>();
        container.BindSelf<EnterCodeScreenController>();
        container.BindSelf<PromotionClaimer>();
        container.Inject(screen);
        navigator.RegisterScreens(new IHudState[] { container.Build<EnterCodeScreenController>() });

        navigator.ShowScreen(GuiScreens.EnterCodeScreen);
        // The typed code is expected to go out in parameter 122 of operation 107.
        screen.codeInput.value = "SPRING";
        screen.codeInput.Submit();
        RunUntil(() => dialog.isOpen);

        // last keeps the latest request for each code, so this reads what Submit sent.
        Assert.Equal("SPRING", server.last[107].Parameters[122]);
        Assert.Equal(StringTableBase<StringTable>.Instance.GetString("PROMOTION_HAS_EXPIRED_PROMOTE_ERROR"), dialog.bodyText.text);
        Assert.False(screen.confirmationPanel.activeSelf);
        UnityEngine.Object.Destroy(codeObject);
    }

    [Fact]
    public void TheLeagueScreenShowsTheLeagueStarsAndRatingThatTheServerHolds()
    {
        server.answers[58] = request => Params(66, new ExitGames.Client.Photon.Hashtable { { StringLookup.Lookup(1458753850), 3 }, { StringLookup.Lookup(1458753833), 2 }, { StringLookup.Lookup(1458809700), true } });
        // Ratings come back keyed by user name, and "ann" is the user the constructor signs in;
        // the map in parameter 143 is empty.
        server.answers[142] = request => Params(142, new Dictionary<string, double> { { "ann", 1234.6 } }, 143, new Dictionary<string, double>());
        GameObject leagueObject = new GameObject("League");
        Mothership.LeagueScreen screen = leagueObject.AddComponent<Mothership.LeagueScreen>();
        screen.panelStars = Child(leagueObject, "Stars");
        screen.panelLeague = Child(leagueObject, "Leagues");
        screen.panelWarningMessage = Child(leagueObject, "NotPlayed");
        screen.eloRatingValue = Child(leagueObject, "Rating").AddComponent<UILabel>();
        // Three stars are children of panelStars, and five leagues are children of panelLeague
        // named 0 to 4.
        screen.stars = new[] { Child(screen.panelStars, "1"), Child(screen.panelStars, "2"), Child(screen.panelStars, "3") };
        screen.leagues = new GameObject[5];
        for (int i = 0; i < screen.leagues.Length; i++)
            screen.leagues[i] = Child(screen.panelLeague, i.ToString());
        container.BindSelf<LeagueScreenComponent>();
        container.Inject(screen);
        LeagueScreenComponent league = container.Build<LeagueScreenComponent>();
        navigator.RegisterScreens(new IHudState[] { league });

        navigator.ShowScreen(GuiScreens.LeagueScreen);
        // RunLoad is started and frames run until the rating label has text.
        Run(league.RunLoad(), () => screen.eloRatingValue.text.Length > 0);

        Assert.True(leagueObject.activeSelf);
        // Exactly one league, the one at index 3, is active, and only the first two stars are lit.
        Assert.Equal(new[] { false, false, false, true, false }, Array.ConvertAll(screen.leagues, l => l.activeSelf));
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(screen.stars, s => s.activeSelf));
        Assert.False(screen.panelWarningMessage.activeSelf);
        // 1234.6 is shown as "1235", rounded to a whole number.
        Assert.Equal("1235", screen.eloRatingValue.text);
        UnityEngine.Object.Destroy(leagueObject);
    }

    [Fact]
    public void TheRewardsOfTheLastBattleGiveItsExperienceAndTheLevelsThatItGained()
    {
        // The social server tells of the last battle; the web services give the total experience
        // and the levels' thresholds.
        server.answers[54] = request => Params(60, true);
        // Parameter 58 of this answer is 300, the battle experience that the asserts expect.
        server.answers[53] = request => Params(56, 0, 57, 50, 58, 300, 59, 60, 61, 0, 52, 40, 67, 0, 50, 0, 54, 0, 55, 0, 64, 1f);
        server.answers[83] = request => Params(8, 1200);
        server.answers[3] = request => Params(3, new ExitGames.Client.Photon.Hashtable { { 0, 0 }, { 1, 500 }, { 2, 1000 }, { 3, 2000 } });
        // The provider is constructed directly with a new ServiceRelationsFactory and the
        // container's request factory.
        XpStatsProvider rewards = new XpStatsProvider(new ServiceRelationsFactory(), container.Build<IServiceRequestFactory>());
        bool loaded = false;

        // The failure callback does nothing, so a failure shows up only as the wait below running
        // out.
        rewards.RunWithCallbacks(() => loaded = true, failure => { });
        RunUntil(() => loaded);

        Assert.Equal(1, rewards.GetBooleanValue(0));
        Assert.Equal(300, rewards.GetValue<int>((int)ExperienceType.BATTLE_XP, 0));
        Assert.Equal(400, rewards.GetValue<int>((int)ExperienceType.TOTAL_GAINED_XP, 0));
        // The figures agree: a total of 1200 lies between the thresholds 1000 and 2000, so the
        // level is 2. Taking away the 400 gained leaves 800, which lies between 500 and 1000, one
        // level lower; so one level was gained.
        Assert.Equal(2, rewards.GetValue<int>((int)ExperienceType.LEVEL, 0));
        Assert.Equal(1, rewards.GetValue<int>((int)ExperienceType.LEVELS_GAINED, 0));
    }

    [Fact]
    public void TheRewardsOfTheLastBattleShowOnItsScreenWithItsExperience()
    {
        // The social server tells of the last battle; the web services give the total experience
        // and the levels' thresholds.
        server.answers[54] = request => Params(60, true);
        server.answers[53] = request => Params(56, 0, 57, 50, 58, 300, 59, 60, 61, 0, 52, 40, 67, 0, 50, 0, 54, 0, 55, 0, 64, 1f);
        server.answers[83] = request => Params(8, 1200);
        server.answers[3] = request => Params(3, new ExitGames.Client.Photon.Hashtable { { 0, 0 }, { 1, 500 }, { 2, 1000 }, { 3, 2000 } });
        // Operation 43 answers with no parameters.
        server.answers[43] = request => Params();
        container.Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
        container.Bind<GuiComponentFactory>().AsSingle<GuiComponentFactory2>();
        container.Bind<ComponentBuilder>().AsSingle<GenericListEntryFactory>();
        container.BindSelf<PremiumTimer>();
        container.BindSelf<BattleExperienceBinder>();
        container.BindSelf<LevelProgressAnimator>();
        BattleExperienceScreen2 screen = Build<BattleExperienceScreen2>();
        GameObject screenObject = new GameObject("BattleExperience");
        Mothership.GUI.BattleExperienceView view = screenObject.AddComponent<Mothership.GUI.BattleExperienceView>();
        // Each public GameObject field of the view gets a child named after the field, carrying a
        // UILabel and a GenericTextLabelComponentView that points at it; fields of other types are
        // skipped.
        foreach (System.Reflection.FieldInfo field in typeof(Mothership.GUI.BattleExperienceView).GetFields())
        {
            if (field.FieldType != typeof(GameObject))
                continue;
            GameObject label = Child(screenObject, field.Name);
            label.AddComponent<Robocraft.GUI.GenericTextLabelComponentView>().label = label.AddComponent<UILabel>();
            field.SetValue(view, label);
        }
        // The level view sits on its own child and is injected before the main view.
        container.Inject(Child(screenObject, "Level").AddComponent<Mothership.GUI.BattleExperienceLevelView>());
        container.Inject(view);
        navigator.RegisterScreens(new IHudState[] { screen });
        // battleExperienceLabel is one of the fields the loop filled, so its UILabel is found on
        // that child.
        UILabel battleExperience = view.battleExperienceLabel.GetComponent<UILabel>();

        // Initialization is started by hand, and the label is waited on before the screen is
        // shown, so the data has loaded when ShowScreen runs.
        screen.OnFrameworkInitialized();
        RunUntil(() => battleExperience.text.Length > 0);
        navigator.ShowScreen(GuiScreens.BattleExperienceScreen);

        Assert.True(screen.HasClanMembers());
        Assert.True(screen.IsSynced());
        // The same 300 battle experience from operation 53 as in the previous test, here shown as
        // text.
        Assert.Equal("300", battleExperience.text);
        UnityEngine.Object.Destroy(screenObject);
    }

    /// <summary>
    /// Binds T to itself and builds it, for classes the constructor does not bind.
    /// </summary>
    T Build<T>() where T : class
    {
        container.BindSelf<T>();
        return container.Build<T>();
    }

    /// <summary>
    /// Starts the routine on TaskRunner.Instance, then pumps frames until done holds or RunUntil's
    /// frame limit is reached.
    /// </summary>
    void Run(IEnumerator routine, Func<bool> done)
    {
        TaskRunner.Instance.Run(routine);
        RunUntil(done);
    }

    /// <summary>
    /// Runs up to 100 engine frames and checks done before each one. A condition already true runs
    /// no frames, and one that turns true after three frames stops there. The final assert fails if
    /// done still doesn't hold, and lists the codes in server.asked; refused codes and codes above
    /// 160 never appear there, so a missing answer shows as an absent code.
    /// </summary>
    void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 100 && !done(); frame++)
            EngineHost.RunFrame();
        Assert.True(done(), "operations answered: " + string.Join(", ", server.asked));
    }

    /// <summary>
    /// Parents with worldPositionStays false, so the child keeps an identity local transform and is
    /// active in the hierarchy only while its parent is.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // The generic error dialog of the hub, on which the errors show.
    static GenericErrorDialogue ErrorDialog()
    {
        // The dialog's parts are children of graphicHolder, and each button has its label as a
        // child.
        GameObject dialogObject = new GameObject("ErrorDialog");
        GenericErrorDialogue dialog = dialogObject.AddComponent<GenericErrorDialogue>();
        dialog.graphicHolder = Child(dialogObject, "Window");
        dialog.title = Child(dialog.graphicHolder, "Title").AddComponent<UILabel>();
        dialog.bodyText = Child(dialog.graphicHolder, "Body").AddComponent<UILabel>();
        dialog.okButton = Child(dialog.graphicHolder, "OkButton").AddComponent<DialogueButton>();
        dialog.okButton.gameObject.AddComponent<BoxCollider>();
        dialog.okButtonText = Child(dialog.okButton.gameObject, "Label").AddComponent<UILabel>();
        dialog.okButtonHighlight = Child(dialog.okButton.gameObject, "Highlight").AddComponent<UIWidget>();
        dialog.cancelButton = Child(dialog.graphicHolder, "CancelButton").AddComponent<DialogueButton>();
        dialog.cancelButtonText = Child(dialog.cancelButton.gameObject, "Label").AddComponent<UILabel>();
        // The dialog is registered last, once every part is set.
        ErrorReporter.RegisterDialog(dialogObject);
        return dialog;
    }

    // A cube's rarity entry: common, forged at the cost given.
    static ExitGames.Client.Photon.Hashtable Rarity(int forgeCost)
    {
        // Only forgeCost differs between calls, and both callers pass 500.
        return new ExitGames.Client.Photon.Hashtable
        {
            { StringLookup.Lookup(1458809045), StringLookup.Lookup(1458809024) }, { StringLookup.Lookup(1458808917), 1 },
            { StringLookup.Lookup(1458808897), 10 }, { StringLookup.Lookup(1458809761), forgeCost },
            { StringLookup.Lookup(1458809743), true }, { StringLookup.Lookup(1458809843), true },
            { StringLookup.Lookup(1458809829), true }, { StringLookup.Lookup(1458731675), "cube" },
        };
    }

    // The pending crates as the loot batch gives them: each a bronze crate of ten common cubes.
    static byte[] CrateList(List<string> crates)
    {
        System.IO.MemoryStream data = new System.IO.MemoryStream();
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(data);
        // The count goes first as a two-byte short, so an empty list is just two zero bytes.
        writer.Write((short)crates.Count);
        foreach (string crate in crates)
        {
            // BinaryWriter writes the id with a one-byte length prefix for short strings, so
            // "crate-1" takes 1 + 7 bytes.
            writer.Write(crate);
            writer.Write((byte)Loot.CrateCategory.Bronze);
            writer.Write((byte)0);
            writer.Write(false);
            writer.Write((byte)0);
            writer.Write((byte)1);
            // The cube type is written as a four-byte uint, 0x1A, the cube that the rarity answers
            // key as "1A"; the cube count of 10 follows as a two-byte ushort.
            writer.Write(0x1Au);
            writer.Write((ushort)10);
            writer.Write((byte)Loot.CubeRarity.Common);
            writer.Write((byte)0);
        }
        // For the single "crate-1" the buffer comes to 23 bytes: 2 for the count, 8 for the id, 5
        // single bytes, 4 for the type, 2 for the cube count and 2 more single bytes.
        return data.ToArray();
    }

    /// <summary>
    /// Reads the arguments as key and value pairs, so Params(74, 300L) gives {74: 300L} and
    /// Params() gives an empty dictionary. Keys go through Convert.ToByte, so an int key above 255
    /// throws OverflowException. A repeated key keeps its last value, and an odd count throws
    /// IndexOutOfRangeException on the last key.
    /// </summary>
    static Dictionary<byte, object> Params(params object[] pairs)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        for (int i = 0; i < pairs.Length; i += 2)
            parameters[Convert.ToByte(pairs[i])] = pairs[i + 1];
        return parameters;
    }

    // The web services: the connection opens with its anti-cheat challenge, the answer's check and
    // the sign-in; an operation that the
    // test gives no answer for is refused.
    sealed class WebServer : PhotonServer
    {
        /// <summary>
        /// Keyed by operation code; each handler receives the request and returns the reply's whole
        /// parameter set.
        /// </summary>
        public readonly Dictionary<byte, Func<OperationRequest, Dictionary<byte, object>>> answers = new Dictionary<byte, Func<OperationRequest, Dictionary<byte, object>>>();
        /// <summary>
        /// Holds every code handled here, in order and with repeats.
        /// </summary>
        public readonly List<byte> asked = new List<byte>();
        /// <summary>
        /// Only the latest request for each code is kept.
        /// </summary>
        public readonly Dictionary<byte, OperationRequest> last = new Dictionary<byte, OperationRequest>();

        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            // The reply keeps the request's code and starts with no parameters.
            OperationResponse response = new OperationResponse { OperationCode = request.OperationCode, Parameters = new Dictionary<byte, object>() };
            Func<OperationRequest, Dictionary<byte, object>> answer;
            // Code 160 gets a fixed base64 value in parameter 12, and codes above 160 get the
            // empty reply. A code with a handler gets the handler's parameters, which replace the
            // empty set; any other code goes to PhotonServer's own handler. Only code 160 and
            // codes with a handler reach the recording below.
            if (request.OperationCode == 160)
                response.Parameters[12] = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            else if (request.OperationCode > 160)
                return response;
            else if (answers.TryGetValue(request.OperationCode, out answer))
                response.Parameters = answer(request);
            else
                return base.OnOperationRequest(connection, request);
            // Recording happens after the reply is built, so a handler that throws leaves its code
            // unrecorded.
            asked.Add(request.OperationCode);
            last[request.OperationCode] = request;
            return response;
        }
    }

    // The garage, the main screen that an overlay screen hides under it.
    sealed class GarageUnder : IHudState
    {
        /// <summary>
        /// Starts true and is set only by SetOwner, so it shows whether the navigator left the
        /// garage as owner.
        /// </summary>
        public bool shown = true;

        public GuiScreens GetGuiScreen() { return GuiScreens.Garage; }
        public TopBarStyle GetTopBarStyle() { return TopBarStyle.FullScreenInterface; }
        public ShortCutMode GetShortCutMode() { return ShortCutMode.AllShortCuts; }
        public bool IsFirstHudVisible() { return false; }
        public bool IsSecondHudVisible() { return true; }
        public bool IsThirdHudVisible() { return false; }
        public ScreenLayer GetScreenLayer() { return ScreenLayer.Default; }
        public ScreenResult GetSyncState() { return ScreenResult.Done; }
        public bool IsOwner() { return true; }
        public void SetOwner(bool isOwner) { shown = isOwner; }
        public bool IsSynced() { return false; }
    }

    // The world is the garage's, and stays so.
    sealed class Garage : WorldSwitchNotifier
    {
        public WorldSwitchMode GetCurrentMode() { return WorldSwitchMode.GarageMode; }
        /// <summary>
        /// Each call returns a new, empty ParallelTaskCollection, so anything waiting on these
        /// tasks has none to wait for.
        /// </summary>
        public Svelto.Tasks.ParallelTaskCollection GetTasks() { return new Svelto.Tasks.ParallelTaskCollection(); }
        public void AddModeChangedListener(Action<WorldSwitchMode> onModeChanged) { }
        public void RemoveModeChangedListener(Action<WorldSwitchMode> onModeChanged) { }
    }

    // The prefabs that the code builds by name: the loading screens, with their label and
    // background, and those that a test adds. What is built is injected, as the hub's factory does.
    sealed class Prefabs : GameObjectFactory
    {
        /// <summary>
        /// The base factory gets an Injector over the same container.
        /// </summary>
        public Prefabs(Container container) : base(new Injector(container))
        {
            // The label and background are both components on the prefab root, not children.
            foreach (int name in new[] { 1458754814, 1458751991 })
            {
                GameObject prefab = new GameObject(StringLookup.Lookup(name));
                // The prefab is kept inactive, so Unity runs no Awake on its own components.
                prefab.SetActive(false);
                GenericLoadingScreen screen = prefab.AddComponent<GenericLoadingScreen>();
                screen.label = prefab.AddComponent<UILabel>();
                screen.background = prefab.AddComponent<UIWidget>();
                RegisterPrefab(prefab, StringLookup.Lookup(name), null);
            }
        }

        /// <summary>
        /// new GameObject(name, components) adds each given component type. The prefab is kept
        /// inactive like the loading screens, and parent goes to RegisterPrefab, where the loading
        /// screens pass null.
        /// </summary>
        public void Register(string name, GameObject parent, params Type[] components)
        {
            GameObject prefab = new GameObject(name, components);
            prefab.SetActive(false);
            RegisterPrefab(prefab, name, parent);
        }

        /// <summary>
        /// Passed to the base factory's constructor; each MonoBehaviour reported as added is
        /// injected from the container, and removals are ignored.
        /// </summary>
        sealed class Injector : IUnityContextHierarchyChangedListener
        {
            readonly Container container;

            public Injector(Container container)
            {
                this.container = container;
            }

            public void OnMonobehaviourAdded(MonoBehaviour component)
            {
                container.Inject(component);
            }

            public void OnMonobehaviourRemoved(MonoBehaviour component)
            {
            }
        }
    }
}
