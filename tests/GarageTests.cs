/*
 * Runs the garage's jobs end to end against a Photon web server defined at the bottom of the
 * class. The container is wired with the hub's bindings, and DispatchProxy recorders log every
 * call made to the interfaces the garage only calls. The constructor builds the garage view and a
 * slot prefab by hand and lets the mediator load two robots, Alpha (id 1) and Bravo (id 2,
 * selected). Tests press buttons by sending ButtonType values up a SignalChain or by notifying
 * UICamera clicks. They step frames with Run until the server has recorded an operation, then
 * check the request parameters and the resulting view state. Dispose tears the scene down and
 * restores the globals the constructor changed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Mothership;
using Mothership.GUI.Inventory;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using UnityEngine;
using Xunit;

// The garage's jobs, from the garage's own views and buttons to the web server's operations.
[Collection("EngineHost")]
public class GarageTests : IDisposable
{
    /// <summary>
    /// Every Photon request of a test reaches this server. It records the request and answers from
    /// its public fields, which tests set before acting.
    /// </summary>
    readonly WebServer server = new WebServer();
    /// <summary>
    /// Captured before the constructor replaces PhotonServer.Current, so that Dispose can put it
    /// back.
    /// </summary>
    readonly PhotonServer previous = PhotonServer.Current;
    readonly Container container = new Container();
    /// <summary>
    /// The recorder behind the ScreenNavigator. Tests read the screens shown and hidden from it and
    /// set answers such as IsBuildModeActive.
    /// </summary>
    readonly Recorder screens;
    readonly GameObject root = new GameObject("Garage");
    readonly GarageMediator garage;
    readonly GarageView view;

    public GarageTests()
    {
        // Set before anything is built, so the garage's first requests already go to the test
        // server. The pending region and user id are cleared, as Dispose clears them again.
        PhotonServer.Current = server;
        GlobalState.PendingRegion = null;
        GlobalState.PendingUserId = null;
        // Authentication is initialised for a test user with a token. Dispose clears this status.
        Authentication.User.Initialize("ann", null, "token", false, null);

        // What the hub's container gives the garage.
        ScreenNavigator navigator = Recorder.Of<ScreenNavigator>(out screens);
        // The factory's hierarchy listener is a recorder whose calls nobody reads. An inactive
        // loading-screen prefab is registered under a looked-up name, so the factory can build it
        // by that name.
        GameObjectFactory factory = new GameObjectFactory(Recorder.Of<Svelto.Context.Legacy.IUnityContextHierarchyChangedListener>(out _));
        factory.RegisterPrefab(LoadingScreen(), StringLookup.Lookup(1458754814), null);
        // All service requests in these tests come from ItemRelationSetup, which the thumbnail and
        // save tests also build directly.
        container.Bind<IServiceRequestFactory>().AsInstance(new ItemRelationSetup());
        container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
        container.Bind<IGameObjectFactory>().AsInstance(factory);
        container.Bind<IVoxelGrid>().AsSingle<CubeRegistry>();
        // One navigator recorder is bound both as ScreenNavigator and as GuiScreenService. Calls
        // made through either end up in screens.
        container.Bind<ScreenNavigator>().AsInstance(navigator);
        container.Bind<GuiScreenService>().AsInstance(navigator);
        container.Bind<WorldSwitchNotifier>().AsSingle<WorldSwitchController>();
        container.BindSelf<WorldSwitchController>();
        container.BindSelf<GarageMediator>();
        container.BindSelf<GarageSlotController2>();
        container.BindSelf<OrderedIdList>();
        container.BindSelf<ItemCatalog>();
        container.BindSelf<LoadingScreenController>();
        container.BindSelf<SlotThumbnailManager>();
        container.BindSelf<SlotRegistry>();
        container.BindSelf<ThumbnailRequester>();
        container.BindSelf<NetworkEvents>();
        container.BindSelf<GarageScreenComponent>();
        container.BindSelf<NewRobotOptionsPresenter>();
        container.BindSelf<CategoryObservable>();
        container.BindSelf<ItemChangeObserver>();
        container.BindSelf<GarageOptionsPresenter>();
        // These three are recorders: their methods return defaults unless a test sets an answer.
        // Some tests rebind one of them to get a recorder of their own.
        container.Bind<AppConfig>().AsInstance(Recorder.Of<AppConfig>(out _));
        container.Bind<BrawlService>().AsInstance(Recorder.Of<BrawlService>(out _));
        container.Bind<CubeCatalog>().AsInstance(Recorder.Of<CubeCatalog>(out _));
        // The mediator is built only after every binding is in place, so its dependencies resolve
        // from this container.
        garage = container.Build<GarageMediator>();

        // The garage's part of the hub scene: the row of slots and the scenery's labels.
        MothershipPropActivator props = New<MothershipPropActivator>("Props", root);
        // The three label arrays are private fields, so they are set to empty UILabel arrays by
        // reflection.
        foreach (string labels in new[] { "BayNumberLabels", "RobotNameLabels", "PremiumLabels" })
            typeof(MothershipPropActivator).GetField(labels, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(props, new UILabel[0]);
        garage.SetPropActivator(props);
        // The view gets an inactive slot prefab, with itself as the slot parent. The anchor, width
        // helper, arrows, scroll bar and new-robot anchor are all its own children.
        view = New<GarageView>("GarageView", root);
        view.garageSlotPrefab = SlotPrefab();
        view.garageSlotParent = view.transform;
        view.garageSlotPosition = New<Transform>("SlotPosition", view.gameObject);
        view.garageSlotWidthSpriteHelper = New<UIWidget>("SlotWidth", view.gameObject);
        view.arrowSprite = New<UIWidget>("Arrow", view.gameObject);
        view.leftArrow = New<UIButton>("Left", view.gameObject);
        view.rightArrow = New<UIButton>("Right", view.gameObject);
        view.scrollBar = New<UISlider>("ScrollBar", view.gameObject);
        view.newRobotOptionTransform = New<Transform>("NewRobot", view.gameObject);
        view.Margin = 10f;
        // Injecting the view connects it to the garage's controllers. The slot controller is then
        // built and ticked once with zero elapsed time before any slots load.
        container.Inject(view);
        container.Build<GarageSlotController2>().Tick(0f);

        // Once the cube configuration is ready the garage loads its slots and the slot limit: two
        // robots, the second one selected.
        typeof(GarageMediator).GetMethod("OnConfigReady", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(garage, null);
        // Runs at most 40 frames, stopping once a slot labelled Bravo exists. The server answers
        // the load with Alpha and Bravo, and slotLimit keeps its value of 3.
        Run(() => Slot("Bravo") != null);
        // The loading requests are cleared here, so Asked in each test counts only what that test
        // causes.
        server.asked.Clear();
    }

    public void Dispose()
    {
        // Object.Destroy takes effect at the end of a frame, which is one reason frames are run
        // below.
        UnityEngine.Object.Destroy(root);
        // Both chat connections are reset so that one test's connection state doesn't carry into
        // the next. One connection is reached through the global event bus and the other through
        // the shared services.
        foreach (ChatService2 connection in new[] { (ChatService2)GlobalEventBus.Instance().Registry(), (ChatService2)SharedServices.GetInstance().GetService() })
            connection.Reset();
        // Three frames let the destroy and the resets run out before the globals are restored.
        for (int frame = 0; frame < 3; frame++)
            EngineHost.RunFrame();
        PhotonServer.Current = previous;
        GlobalState.PendingRegion = null;
        GlobalState.PendingUserId = null;
        Authentication.User.ClearAuthenticationStatus();
    }

    // A thumbnail cached on disk whose file doesn't decode fails, as a missing one does, so that
    // it is loaded again, and isn't kept as a texture.
    [Fact]
    public void AThumbnailCachedOnDiskThatDoesNotDecodeFailsAndIsNotKept()
    {
        // A fresh GUID makes the name unique, so no file or texture-cache entry left by another
        // run can match it.
        string name = "thumbnail" + Guid.NewGuid().ToString("N");
        string file = UserFileNaming.GetDataPath(StringLookup.Lookup(1458746763) + name);
        System.IO.Directory.CreateDirectory(UserFileNaming.GetDataDirectory());
        // The file exists but holds zero bytes, so there is nothing to decode.
        System.IO.File.WriteAllBytes(file, new byte[0]);
        bool failed = false;

        // The request for that name is made by the bound request factory. The second callback of
        // its answer marks failure.
        ServiceRequestBase5 request = container.Build<IServiceRequestFactory>().Create<ServiceRequestBase5, TextureRequestData>(new TextureRequestData { path = name });
        // The assertions follow Execute with no frame run between them, so the answer is expected
        // before Execute returns. The file is deleted right after, so no cached file outlives the
        // test.
        request.SetAnswer(new ServiceAnswer<Texture2D>(texture => { }, behaviour => failed = true)).Execute();
        System.IO.File.Delete(file);
        Assert.True(failed);
        // Besides failing, the load must leave no entry under the name in
        // ClientCache.textureCache.
        Assert.False(ClientCache.textureCache.ContainsKey(name));
    }

    [Fact]
    public void AClickedSlotSelectsItsRobotOnTheServerAndInTheRow()
    {
        GarageSlot alpha = Slot("Alpha");
        Assert.False(alpha.selectedHighlight.activeSelf);

        // UICamera.Notify sends OnClick straight to the slot's button object, as a click on it
        // would.
        UICamera.Notify(alpha.buttonBroadcaster.gameObject, "OnClick", null);
        // Frames run until the first global item id is 1, which is Alpha's id in the server's
        // list.
        Run(() => GlobalState.ItemIds[0] == 1);

        // Parameter 48 of request 44 must be 1, Alpha's id. The garage's current slot is then 1,
        // and only Alpha's highlight is on.
        Assert.Equal(1, server.Asked(44)[0].Parameters[48]);
        Assert.Equal(1u, garage.GetCurrentSlot());
        Assert.True(Slot("Alpha").selectedHighlight.activeSelf);
        Assert.False(Slot("Bravo").selectedHighlight.activeSelf);
    }

    [Fact]
    public void ANameSubmittedInTheSelectedSlotRenamesItsRobot()
    {
        GarageSlot bravo = Slot("Bravo");
        // Clicking Bravo's rename toggle shows the name input holding the current name. The
        // navigator is told to allow no keyboard shortcuts while the name is typed.
        UICamera.Notify(bravo.toggleButtonBroadcaster.gameObject, "OnClick", null);
        Assert.Equal("Bravo", bravo.robotNameInput.value);
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, screens.Last<ShortCutMode>("SetShortCutMode"));

        bravo.robotNameInput.value = "Charlie";
        // Submitting sends the rename. The test waits for request 46, which must carry slot 2 and
        // the new name. The garage's name and the slot label follow.
        bravo.robotNameInput.Submit();
        Run(() => server.Asked(46).Count == 1);

        Assert.Equal(2, server.Asked(46)[0].Parameters[45]);
        Assert.Equal("Charlie", server.Asked(46)[0].Parameters[42]);
        Assert.Equal("Charlie", garage.GetGarageName());
        Assert.NotNull(Slot("Charlie"));
    }

    [Fact]
    public void TheNewRobotButtonOpensTheOptionsWhileTheGarageIsBelowItsSlotLimit()
    {
        // A NewRobotOptionsView with both layouts is built and injected, so the close button below
        // has a view to send from.
        NewRobotOptionsView options = New<NewRobotOptionsView>("NewRobotOptions", root);
        options.adjustedLayout = New<Transform>("Adjusted", options.gameObject).gameObject;
        options.defaultLayout = New<Transform>("Default", options.gameObject).gameObject;
        container.Inject(options);

        // The button press travels up the view's signal chain. The test then waits until the
        // navigator has had exactly one ShowScreen call.
        new SignalChain(view.transform).Send(ButtonType.OpenNewRobotOptions);
        Run(() => screens.Calls("ShowScreen").Count == 1);
        // The presenter is injected by hand and asked for its sync state. After that it reports
        // synced.
        RobotOptionsScreenPresenter screen = container.Inject(new RobotOptionsScreenPresenter());
        screen.GetSyncState();

        Assert.Equal(GuiScreens.NewRobotOptionsScreen, screens.Last<GuiScreens>("ShowScreen"));
        Assert.True(screen.IsSynced());
        // Its close button hands the screen back; the navigator then hides it.
        new SignalChain(options.transform).Send(ButtonType.Close);
        // Close hands the screen back, so the navigator gets exactly one HideCurrentScreen call.
        Assert.Single(screens.Calls("HideCurrentScreen"));
        // IsOwner is called before IsSynced is read again. After Close, the presenter no longer
        // reports synced.
        screen.IsOwner();
        Assert.False(screen.IsSynced());
    }

    [Fact]
    public void MovingTheSelectedSlotRightSendsTheNewOrderAndTheRowFollows()
    {
        GarageOptionsView buttons = OptionsView();
        // Loading leaves Bravo selected. Selecting slot 1 puts the selection on Alpha, the first
        // in the row, so moving right swaps it with Bravo.
        garage.SelectSlot(1);

        new SignalChain(buttons.transform).Send(ButtonType.MoveGarageSlotRight);
        Run(() => server.Asked(114).Count == 1);
        // At the end of the row it moves no further and nothing is sent.
        new SignalChain(buttons.transform).Send(ButtonType.MoveGarageSlotRight);
        // Run with a condition that is never true runs exactly five frames. This gives a second
        // order request time to appear.
        Run(() => false, 5);

        // Parameter 58 holds the new id order: 2 then 1. GlobalState's pending ids match it, and
        // Alpha's slot now sits to the right of Bravo's.
        Assert.Equal(new[] { 2, 1 }, server.Asked(114)[0].Parameters[58]);
        Assert.Single(server.Asked(114));
        Assert.Equal(new[] { 2, 1 }, GlobalState.PendingIds.ToArray());
        Assert.True(Slot("Alpha").transform.localPosition.x > Slot("Bravo").transform.localPosition.x);
    }

    [Fact]
    public void TheCopyButtonCopiesTheSelectedRobotIntoANewSlotOnlyWhenItHasCubes()
    {
        GarageOptionsView buttons = OptionsView();
        // With no cube in the grid, the copy button gets as far as request 60, which the server
        // answers with slotLimit. Five more frames pass with no request 69.
        new SignalChain(buttons.transform).Send(ButtonType.CopyRobot);
        Run(() => server.Asked(60).Count == 1);
        Run(() => false, 5);
        Assert.Empty(server.Asked(69));

        IVoxelGrid grid = container.Build<IVoxelGrid>();
        Byte3 cell = new Byte3(3, 0, 3);
        // One cube registered at (3,0,3) in the container's single IVoxelGrid gives the selected
        // robot a cube. The next copy sends request 69 for slot 2, Bravo's.
        grid.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), New<BoxCollider>("Cube", root).gameObject);
        new SignalChain(buttons.transform).Send(ButtonType.CopyRobot);
        Run(() => server.Asked(69).Count == 1);

        Assert.Equal(2, server.Asked(69)[0].Parameters[43]);
    }

    [Fact]
    public void TheDismantleButtonDeletesTheSelectedRobotsSlotOnlyWhenItsDialogConfirmsIt()
    {
        // The dialog's controller and a CubeEventsSource recorder are bound for this test only.
        // The sell dialog starts inactive, and the Dismantle button shows it.
        container.BindSelf<SellDialogController>();
        container.Bind<CubeEventsSource>().AsInstance(Recorder.Of<CubeEventsSource>(out _));
        GarageOptionsView buttons = OptionsView();
        GameObject sell = new GameObject("SellRobotDialog");
        sell.SetActive(false);
        SellRobotDialog dialog = sell.AddComponent<SellRobotDialog>();
        dialog.firstLabel = New<UILabel>("Title", sell);
        dialog.secondLabel = New<UILabel>("Message", sell);
        dialog.thirdLabel = New<UILabel>("SellText", sell);
        dialog.sellButton = New<Transform>("SellButton", sell).gameObject;
        container.Inject(dialog);

        // Dismissed, the dialog sends nothing; confirmed, the selected slot is deleted.
        new SignalChain(buttons.transform).Send(ButtonType.Dismantle);
        Run(() => sell.activeSelf);
        // Dismissing closes the dialog without selling. Five frames later, no request 39 has been
        // sent.
        dialog.DismissDialog();
        Run(() => false, 5);
        Assert.Empty(server.Asked(39));
        new SignalChain(buttons.transform).Send(ButtonType.Dismantle);
        Run(() => sell.activeSelf);
        // Clicking the sell button confirms the sale. Request 39 goes out for slot 2, and the
        // dialog is hidden again.
        UICamera.Notify(dialog.sellButton, "OnClick", null);
        Run(() => server.Asked(39).Count == 1);

        Assert.False(sell.activeSelf);
        Assert.Equal(2, server.Asked(39)[0].Parameters[45]);
    }

    [Fact]
    public void TheControlSettingsOfTheSelectedRobotAreShownAndSavedForIt()
    {
        GarageOptionsView buttons = OptionsView();
        RobotSettingsView settings = New<RobotSettingsView>("RobotSettings", root);
        settings.settingsPanel = New<Transform>("Panel", settings.gameObject).gameObject;
        settings.popupList = New<UIPopupList>("ControlType", settings.gameObject);
        // The three check boxes are public fields of the view. Each is built with its own button,
        // text and mark and assigned by field name through reflection.
        foreach (string box in new[] { "verticalStrafingCB", "tracksTurnOnSpotCB", "sidewaysSteeringCB" })
        {
            CheckBoxSetting checkBox = New<CheckBoxSetting>(box, settings.gameObject);
            checkBox.checkBoxButton = New<UIButton>("Button", checkBox.gameObject);
            checkBox.checkBoxText = New<UILabel>("Text", checkBox.gameObject);
            checkBox.checkMark = New<Transform>("Mark", checkBox.gameObject).gameObject;
            typeof(RobotSettingsView).GetField(box).SetValue(settings, checkBox);
        }
        container.Inject(settings);

        // ControlSettings shows the settings panel at once, before any frame runs.
        new SignalChain(buttons.transform).Send(ButtonType.ControlSettings);
        Assert.True(settings.settingsPanel.activeSelf);
        // Clicking toggles turn-on-spot, and the popup is set to its second item. Confirm then
        // saves: the panel closes, and request 115 carries slot 2 and ControlType.KeyboardControl
        // as its control type.
        UICamera.Notify(settings.tracksTurnOnSpotCB.gameObject, "OnClick", null);
        settings.popupList.value = settings.popupList.items[1];
        settings.Listen(ButtonType.Confirm);
        Run(() => server.Asked(115).Count == 1);

        Assert.False(settings.settingsPanel.activeSelf);
        Assert.Equal(2, server.Asked(115)[0].Parameters[45]);
        Assert.Equal((int)ControlType.KeyboardControl, server.Asked(115)[0].Parameters[59]);
    }

    [Fact]
    public void TheEditButtonTakesTheGarageIntoBuildMode()
    {
        GarageOptionsView buttons = OptionsView();
        WorldSwitchController worlds = container.Build<WorldSwitchController>();

        // Edit sets the world switch to go from the garage to build mode. Only the target and
        // previous modes are read, not a finished switch.
        new SignalChain(buttons.transform).Send(ButtonType.Edit);

        Assert.Equal(WorldSwitchMode.BuildMode, worlds.GetTargetMode());
        Assert.Equal(WorldSwitchMode.GarageMode, worlds.GetPreviousMode());
    }

    [Fact]
    public void QuitInBuildModesPauseMenuLeavesForTheGarageWithoutAsking()
    {
        WorldSwitchController worlds = container.Build<WorldSwitchController>();
        SessionServiceImpl pauseMenu = container.Inject(new SessionServiceImpl());
        new SignalChain(OptionsView().transform).Send(ButtonType.Edit);
        // From here the navigator recorder answers true to IsBuildModeActive. With that, the pause
        // menu's QuitGame reverses the modes: the target is the garage and the previous mode is
        // build mode.
        screens.answers["IsBuildModeActive"] = true;

        pauseMenu.HandleButton(ButtonType.QuitGame);

        Assert.Equal(WorldSwitchMode.GarageMode, worlds.GetTargetMode());
        Assert.Equal(WorldSwitchMode.BuildMode, worlds.GetPreviousMode());
    }

    [Fact]
    public void ACubeChosenInBuildModesInventoryIsTheCubeBuildModePlaces()
    {
        // With build mode reported active, syncing the inventory activates the Edit selector and
        // not the MainMenu one.
        screens.answers["IsBuildModeActive"] = true;
        container.Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
        container.BindSelf<BuildScreenController>();
        CubeSelector edit = Selector(ScreenType.Edit);
        CubeSelector mainMenu = Selector(ScreenType.MainMenu);
        // One frame runs the new selectors' first update before the inventory screen is injected
        // and synced.
        EngineHost.RunFrame();
        InventoryScreenComponent inventory = container.Inject(new InventoryScreenComponent());

        inventory.GetSyncState();
        Assert.True(edit.IsActive());
        Assert.False(mainMenu.IsActive());
        // A cube type sent up the Edit selector's chain becomes the chosen cube type at once, and
        // the navigator is asked to show build mode.
        new SignalChain(edit.transform).Send(new CubeTypeID(0x1234));

        Assert.Equal(new CubeTypeID(0x1234), container.Build<CubeColorUpdaterRegistry>().GetCubeType());
        Assert.Equal(GuiScreens.BuildMode, screens.Last<GuiScreens>("ShowScreen"));
    }

    [Fact]
    public void ACubeChosenInTheGaragesInventoryAsksBeforeBuildModeOpens()
    {
        container.Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
        container.BindSelf<BuildScreenController>();
        CubeSelector mainMenu = Selector(ScreenType.MainMenu);
        Selector(ScreenType.Edit);
        EngineHost.RunFrame();
        container.Inject(new InventoryScreenComponent()).GetSyncState();
        // The popup is made inactive first, so the assertion below shows that the cube choice is
        // what opened it.
        mainMenu.buildConfirmPopup.SetActive(false);

        new SignalChain(mainMenu.transform).Send(new CubeTypeID(0x1234));
        Assert.True(mainMenu.buildConfirmPopup.activeSelf);
        Assert.Empty(screens.Calls("__n2c9b6c375fdb09fb73751a33"));
        // Cancel from the MainMenu selector closes the popup again.
        new SignalChain(mainMenu.transform).Send(ButtonType.Cancel);
        Assert.False(mainMenu.buildConfirmPopup.activeSelf);
    }

    [Fact]
    public void TheCubeManipulatorRemovesTheCubeUnderThePointerOnlyWhileRemovingIsAllowed()
    {
        container.Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        container.BindSelf<CubePlacementService>();
        container.BindSelf<GhostCubeService>();
        container.BindSelf<GameObjectPool>();
        container.Bind<PlacementObserverBinding>().AsInstance(Recorder.Of<PlacementObserverBinding>(out _));
        IVoxelGrid grid = container.Build<IVoxelGrid>();
        Byte3 cell = new Byte3(3, 0, 3);
        // The cube's collider is 0.2 across and sits at its cell's world position. The camera is
        // five units behind it on z with the pointer at the screen centre, so the pointer looks
        // straight at the cube.
        BoxCollider cube = New<BoxCollider>("Cube", root);
        cube.size = Vector3.one * 0.2f;
        cube.transform.position = TargetGridMath.ToWorldPosition(cell, Simulation.Hardware.Weapons.TargetType.Player);
        grid.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), cube.gameObject);
        Camera camera = New<Camera>("Camera", root);
        camera.tag = "MainCamera";
        camera.transform.position = cube.transform.position - new Vector3(0f, 0f, 5f);
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        MirrorCubeLauncher launcher = New<MirrorCubeLauncher>("Launcher", root);
        container.Inject(launcher);
        AxisValueBuffer removing = new AxisValueBuffer();
        // On the manipulator axis, -1 is the remove input; the placing tests use +1.
        removing.SetAxisValue(EditingInputAxis.CUBE_MANIPULATOR, -1f);

        // The remove action is masked for the first input and unmasked for the second. The grid's
        // report for the cell and the cube's active state are read after each input.
        container.Build<IInputMaskService>().Mask(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.RemoveCubeAction);
        launcher.HandleEditingInput(removing);
        Assert.True(grid.IsVoxelEmpty(cell));
        container.Build<IInputMaskService>().Unmask(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.RemoveCubeAction);
        launcher.HandleEditingInput(removing);

        Assert.False(grid.IsVoxelEmpty(cell));
        Assert.False(cube.gameObject.activeSelf);
    }

    [Fact]
    public void TheGhostAimedAtAFaceOfTheRobotPlacesTheChosenCubeInTheCellBesideItWhilePlacingIsAllowedAndUndoTakesItOut()
    {
        // The helper builds the placing scene with the robot's cube at (3,0,3).
        IVoxelGrid grid = PlacementScene(new Byte3(3, 0, 3));
        MirrorCubeLauncher launcher = New<MirrorCubeLauncher>("Launcher", root);
        container.Inject(launcher);
        // One frame runs so that the ghost's caster has updated once before any input arrives.
        EngineHost.RunFrame();
        AxisValueBuffer placing = new AxisValueBuffer();
        placing.SetAxisValue(EditingInputAxis.CUBE_MANIPULATOR, 1f);
        // The camera looks along +z at the cube, so the face aimed at looks toward -z, and the
        // cell beside it is (3,0,2).
        Byte3 beside = new Byte3(3, 0, 2);

        // With the place action masked, the input leaves (3,0,2) empty. Unmasked, the same input
        // puts the chosen type there, with a CubeColorUpdater on its object.
        container.Build<IInputMaskService>().Mask(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.PlaceCubeAction);
        launcher.HandleEditingInput(placing);
        Assert.Null(grid.GetCellView(beside));
        container.Build<IInputMaskService>().Unmask(InputMask.UserInputCategory.BuildModeInputAxis, (int)InputMask.BuildModeInputActions.PlaceCubeAction);
        launcher.HandleEditingInput(placing);

        Assert.Equal(new CubeTypeID(0x1234), grid.GetCellView(beside).GetTarget().GetCubeData().cubeType);
        Assert.True(grid.GetCellView(beside).GetGameObject().GetComponent<CubeColorUpdater>() != null);

        // The undo axis takes the placed cube out again.
        AxisValueBuffer undo = new AxisValueBuffer();
        undo.SetAxisValue(EditingInputAxis.UNDO_LAST_ACTION, 1f);
        // The undo axis is handled through CubeRotationNotifier's editing input.
        container.Build<CubeRotationNotifier>().HandleEditingInput(undo);
        Assert.Null(grid.GetCellView(beside));
    }

    [Fact]
    public void InMirrorModeOnePlacementAlsoPlacesTheCubeAcrossTheMirrorLine()
    {
        // The robot's cube a cell left of the mirror level's middle cell (24), where the line is.
        IVoxelGrid grid = PlacementScene(new Byte3(23, 0, 3));
        container.BindSelf<MirrorModeController>();
        container.Inject(New<MirrorCubeLauncher>("Launcher", root));
        // The mirror ghost with its launcher, on the object that mirror mode shows.
        GameObject mirror = New<MirrorModeToggler>("MirrorMode", root).gameObject;
        // The mirror ghost is a child of the toggler's object, which is still inactive. So the
        // ghost and its launcher take part only once mirror mode shows that object.
        GameObject ghost = New<GhostCube>("MirrorGhost", mirror).gameObject;
        ghost.AddComponent<GhostCubeCaster>().requiresMirrorMode = true;
        container.Inject(ghost.GetComponent<GhostCubeCaster>());
        container.Inject(ghost.AddComponent<MirrorCubeLauncher>());
        container.Inject(mirror.GetComponent<MirrorModeToggler>());
        Assert.False(mirror.activeSelf);
        AxisValueBuffer toggle = new AxisValueBuffer();
        toggle.SetAxisValue(EditingInputAxis.MIRROR_MODE, 1f);
        // The MIRROR_MODE axis on the controller activates the toggler's object.
        container.Build<MirrorModeController>().HandleEditingInput(toggle);
        Assert.True(mirror.activeSelf);
        EngineHost.RunFrame();
        AxisValueBuffer placing = new AxisValueBuffer();
        placing.SetAxisValue(EditingInputAxis.CUBE_MANIPULATOR, 1f);

        // Every launcher under root gets the same input: the main launcher and the mirror ghost's.
        foreach (MirrorCubeLauncher launcher in root.GetComponentsInChildren<MirrorCubeLauncher>())
            launcher.HandleEditingInput(placing);

        // One cell either side of the middle cell: 24 - 1 = 23 and 24 + 1 = 25, both at z 2 in
        // front of the aimed face.
        Assert.NotNull(grid.GetCellView(new Byte3(23, 0, 2)));
        Assert.NotNull(grid.GetCellView(new Byte3(25, 0, 2)));
    }

    [Fact]
    public void ThePrebuiltRobotsCreateButtonSendsItsCubesAsANewRobotWhichTheGarageThenSelects()
    {
        container.BindSelf<PrebuiltRobotPanel>();
        container.BindSelf<CubeBuildController>();
        // AppConfig is rebound here so that this test has its own recorder to watch for the Reload
        // call.
        container.Bind<AppConfig>().AsInstance(Recorder.Of<AppConfig>(out Recorder config));
        // A second loading screen is registered under a name joined from two looked-up parts, for
        // this job to build.
        container.Build<IGameObjectFactory>().RegisterPrefab(LoadingScreen(), StringLookup.Lookup(1458771660) + StringLookup.Lookup(1458756879), null);
        PrebuiltRobotView robots = container.Inject(New<PrebuiltRobotView>("PrebuiltRobot", root));
        // The cube goes into CubeBuildController's registry, whose machine model is what the
        // create button sends.
        IVoxelGrid shown = container.Build<CubeBuildController>().GetCubeRegistry();
        Byte3 cell = new Byte3(3, 0, 3);
        shown.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), New<BoxCollider>("Cube", root).gameObject);

        new SignalChain(robots.transform).Send(ButtonType.CreateRobot);
        Run(() => config.Calls("Reload").Count == 1);
        // Parameter 46 of request 10 must be the shown model's bytes.
        Assert.Equal(shown.GetMachineModel().ToByteArray(), server.Asked(10)[0].Parameters[46]);
        // Once the cube configuration has reloaded, the garage reloads with the new robot selected.
        ((Action)config.Calls("Reload")[0][0])();
        // Once request 10 has been seen, the server answers the reload with a third robot,
        // Charlie, and selects slot 3.
        Run(() => garage.GetCurrentSlot() == 3);

        Assert.Equal(3u, garage.GetCurrentSlot());
        Assert.NotNull(Slot("Charlie"));
    }

    [Fact]
    public void AWeaponMovedOnTheWeaponOrderScreenGoesInItsNewPlaceWithTheNextSave()
    {
        // The robot's weapons, two lasers, and the laser cube type that gives their sprites.
        int tiny = ItemKeys.ToItemKey(ItemCategory.LaserCannon, ItemSize.Tiny), small = ItemKeys.ToItemKey(ItemCategory.LaserCannon, ItemSize.Small);
        // The loaded robot's weapon order: the tiny laser first, the small one second, and three
        // empty places.
        server.weaponOrder = new[] { tiny, small, 0, 0, 0 };
        // CubeTypeData is created through its non-public constructor, so the test can fill its
        // cube data itself.
        CubeTypeData laser = (CubeTypeData)Activator.CreateInstance(typeof(CubeTypeData), true);
        laser.cubeData = new PersistentCubeData { cubeType = new CubeTypeID(0x1234), itemDescriptor = new ActivableItemDescriptor(ItemCategory.LaserCannon, ItemSize.Tiny) };
        // The catalog recorder answers the same list and the same type data whatever arguments are
        // passed, because answers are keyed by method name only.
        container.Bind<CubeCatalog>().AsInstance(Recorder.Of<CubeCatalog>(out Recorder catalog));
        catalog.answers["GetCubeTypeIds"] = new List<CubeTypeID> { laser.cubeData.cubeType };
        catalog.answers["GetCubeTypeData"] = laser;
        // BindSelf is generic, so each listed type is bound by closing the generic method over it
        // through reflection.
        foreach (Type part in new[] { typeof(ItemSpriteCatalog), typeof(WeaponReorderController), typeof(WeaponReorderScreen), typeof(LoadingFlowController), typeof(CubeTypeEvents), typeof(CubePlacementService), typeof(QuitNotifier) })
            typeof(Container).GetMethod("BindSelf").MakeGenericMethod(part).Invoke(container, null);
        container.Bind<CubeEventsSource>().AsInstance(Recorder.Of<CubeEventsSource>(out _));
        container.Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        container.Build<ItemSpriteCatalog>().OnFrameworkInitialized();
        WeaponReorderView view = New<WeaponReorderView>("WeaponOrder", root);
        // Five buttons, one per place in the weapon order. Each is injected as it is made.
        view.buttons = new WeaponReorderButton[5];
        for (int i = 0; i < view.buttons.Length; i++)
            view.buttons[i] = container.Inject(New<WeaponReorderButton>("Weapon" + i, view.gameObject));
        view.weaponCursor = New<WeaponReorderCursor>("Cursor", view.gameObject);
        container.Inject(view);
        EngineHost.RunFrame();
        LoadingFlowController saving = container.Build<LoadingFlowController>();
        container.Build<SlotThumbnailManager>().SetThumbnailCreator(New<ThumbnailCreator>("Thumbnails", root));
        // The robot loaded into the garage brings its weapon order.
        container.Bind<AppConfig>().AsInstance(Recorder.Of<AppConfig>(out Recorder config));
        container.Inject(garage).ReloadCurrentSlot();
        Run(() => config.Calls("SubscribeChanged").Count == 1);
        ((Action)config.Calls("SubscribeChanged")[0][0])();
        // Frames run until the reorder list's first item key is the tiny laser, which shows that
        // the loaded order has arrived.
        Run(() => container.Build<WeaponReorderController>().GetReorderList().GetFirstItemDescriptorKey() == tiny);

        ((IHudState)container.Build<WeaponReorderScreen>()).GetSyncState();
        // Select takes the first weapon and move right shifts it one place, so the tiny laser ends
        // up on button 1.
        view.Listen(ButtonType.WeaponReorderSelect);
        view.Listen(ButtonType.WeaponReorderMoveRight);
        Assert.Equal(tiny, view.buttons[1].itemDescriptorKey);
        // Starting the loading task saves the robot. Parameter 52 of request 41 carries the new
        // order: small, then tiny, then the three empty places.
        saving.StartLoadingTask(null);
        Run(() => server.Asked(41).Count == 1);

        Assert.Equal(new[] { small, tiny, 0, 0, 0 }, server.Asked(41)[0].Parameters[52]);
    }

    [Fact]
    public void ASaveThatTheServerFailsKeepsTheEditsForTheNextSaveAndRunsNoCallback()
    {
        // The same parts as in the weapon-order test are bound by closing BindSelf over each type.
        foreach (Type part in new[] { typeof(ItemSpriteCatalog), typeof(WeaponReorderController), typeof(WeaponReorderScreen), typeof(LoadingFlowController), typeof(CubeTypeEvents), typeof(CubePlacementService), typeof(QuitNotifier) })
            typeof(Container).GetMethod("BindSelf").MakeGenericMethod(part).Invoke(container, null);
        container.Bind<CubeEventsSource>().AsInstance(Recorder.Of<CubeEventsSource>(out _));
        container.Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        LoadingFlowController saving = container.Build<LoadingFlowController>();
        container.Build<SlotThumbnailManager>().SetThumbnailCreator(New<ThumbnailCreator>("Thumbnails", root));
        // The selected robot loaded into the garage, as the save sends it.
        bool loaded = false;
        // The slot listener sets loaded once a robot has been loaded into the garage, so the save
        // has a robot to send.
        garage.AddSlotListener(slot => loaded = true);
        container.Bind<AppConfig>().AsInstance(Recorder.Of<AppConfig>(out Recorder config));
        container.Inject(garage).ReloadCurrentSlot();
        Run(() => config.Calls("SubscribeChanged").Count == 1);
        ((Action)config.Calls("SubscribeChanged")[0][0])();
        Run(() => loaded);
        bool saved = false;
        // failing makes the server answer request 41 with return code -1.
        server.failing = 41;

        saving.ReloadWithCallback(() => saved = true);
        // Frames run until the save has been asked for and the loading flow is idle. The callback
        // given to the failed save must not have run.
        Run(() => server.Asked(41).Count == 1 && !saving.IsLoading());
        Assert.False(saved);
        server.failing = null;
        // With the failure cleared, a fresh save is started and its callback runs. That makes two
        // requests 41 in all.
        saving.StartLoadingTask(() => saved = true);
        Run(() => saved);

        Assert.Equal(2, server.Asked(41).Count);
    }

    [Fact]
    public void BuildModesTestButtonTakesARobotWithCubesForATestDrive()
    {
        container.BindSelf<StartupFlow>();
        container.BindSelf<CubeRegistry2>();
        container.BindSelf<VisibleCubeTracker>();
        container.BindSelf<ActivableItemTracker>();
        container.BindSelf<InfoDialogComponent>();
        container.BindSelf<EnabledState>();
        container.Inject(container.Build<WorldSwitchController>());
        New<CharacterMotorEx>("Character", root);
        container.Bind<CompositionRoot3>().AsInstance(Recorder.Of<CompositionRoot3>(out _));
        // The map name is looked up, a loading screen is registered under the map's joined name,
        // and EngineHost is given an empty loader for a scene of that name.
        string map = StringLookup.Lookup(1458756976);
        container.Build<IGameObjectFactory>().RegisterPrefab(LoadingScreen(), StringLookup.Lookup(1458771660) + map, null);
        EngineHost.RegisterScene(map, () => { });
        Mothership.TopBarBuildMode bar = container.Inject(New<Mothership.TopBarBuildMode>("TopBarBuildMode", root));
        TestModeScreen testMode = container.Inject(new TestModeScreen());
        // WorldSwitchController keeps static state in this private field. The finally block
        // replaces it with a fresh instance of its type, so the test run started here doesn't
        // reach later tests.
        FieldInfo world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic);
        try
        {
            // With no cube the robot is refused; with one it is taken for the drive.
            new SignalChain(bar.transform).Send(ButtonType.Test);
            // Test mode's screen is asked for, but GetSyncState answers NotShown while the grid
            // has no cube.
            Assert.Equal(GuiScreens.TestMode, screens.Last<GuiScreens>("ShowScreen"));
            Assert.Equal(ScreenResult.NotShown, testMode.GetSyncState());
            Assert.False(WorldSwitchController.IsTestRun());
            Byte3 cell = new Byte3(3, 0, 3);
            // Once a cube is registered, the same sync answers Shown. The switch is then marked as
            // a test run in TestMode.
            container.Build<IVoxelGrid>().RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), New<BoxCollider>("Cube", root).gameObject);
            Assert.Equal(ScreenResult.Shown, testMode.GetSyncState());

            Assert.True(WorldSwitchController.IsTestRun());
            Assert.Equal(GameModeType.TestMode, WorldSwitchController.GetGameMode());
        }
        finally
        {
            // Five frames let pending work settle before the static state is reset.
            Run(() => false, 5);
            world.SetValue(null, Activator.CreateInstance(world.FieldType, true));
        }
    }

    [Fact]
    public void ARotateStepTurnsTheGhostCubeAQuarterTurnAboutTheFaceItIsAimedAt()
    {
        GhostCube ghost = New<GhostCube>("GhostCube", root);
        // With cubeUp along y, one ROTATE_CUBE step must turn the final rotation 90 degrees about
        // y, within 0.1 degrees.
        ghost.cubeUp = Vector3.up;
        AxisValueBuffer rotate = new AxisValueBuffer();
        rotate.SetAxisValue(EditingInputAxis.ROTATE_CUBE, 1f);

        ghost.HandleEditingInput(rotate);
        Assert.True(Quaternion.Angle(Quaternion.AngleAxis(90f, Vector3.up), ghost.GetFinalCubeRotation()) < 0.1f);
        // Three more steps make four quarter turns in all, which bring rotation back to 0.
        for (int step = 0; step < 3; step++)
            ghost.HandleEditingInput(rotate);
        Assert.Equal(0, ghost.rotation);
    }

    [Fact]
    public void ThePaintApplicatorPaintsTheCubeUnderThePointerInTheChosenColourWhileThePaintToolIsShownAndTheSavedColoursCarryIt()
    {
        container.Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
        container.BindSelf<CubeColorManager>();
        container.BindSelf<CubeCache>();
        container.BindSelf<CubeRegistry2>();
        container.BindSelf<PaintToolPresenter>();
        container.BindSelf<PremiumTimer>();
        container.Build<CubeColorUpdaterRegistry>().SetLevel(2);
        // A cube of the robot with its renderer, the camera and the pointer on it.
        Byte3 cell = new Byte3(3, 0, 3);
        BoxCollider cube = New<BoxCollider>("Cube", root);
        cube.size = Vector3.one * 0.2f;
        cube.transform.position = TargetGridMath.ToWorldPosition(cell, Simulation.Hardware.Weapons.TargetType.Player);
        // The mesh renderer is a child of the cube's collider object, and it is the renderer whose
        // material colour is checked.
        Renderer renderer = New<MeshRenderer>("Mesh", cube.gameObject);
        renderer.sharedMaterial = new Material((Shader)null);
        cube.gameObject.AddComponent<CubeColorUpdater>();
        // The cube is registered after its CubeColorUpdater is added, so the grid holds the object
        // complete.
        container.Build<IVoxelGrid>().RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), cube.gameObject);
        Camera camera = New<Camera>("Camera", root);
        camera.tag = "MainCamera";
        camera.transform.position = cube.transform.position - new Vector3(0f, 0f, 5f);
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        DisplayCubePainter painter = container.Inject(New<DisplayCubePainter>("DisplayCube", root));
        // The chosen scheme's first colour is green.
        container.Build<CubeColorUpdaterRegistry>().SetCube(new ColorSchemeData(4, Color.green, Color.white, Color.white, true));
        AxisValueBuffer painting = new AxisValueBuffer();
        painting.SetAxisValue(EditingInputAxis.PAINT_APPLICATOR, 1f);

        // With the painter's object inactive, the input leaves the colour unchanged. After
        // activation, the same input paints the cube green.
        painter.gameObject.SetActive(false);
        painter.HandleEditingInput(painting);
        Assert.NotEqual(Color.green, renderer.material.color);
        painter.gameObject.SetActive(true);
        painter.HandleEditingInput(painting);

        Assert.Equal(Color.green, renderer.material.color);
        // The robot's colours, as the save sends them: a count, then the cube's colour and cell.
        Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 3, 0, 3 }, container.Build<IVoxelGrid>().GetMachineModel().ToStateBytes());
    }

    [Fact]
    public void APaintFillStoppedEarlyLeavesTheNextFillItsFullCountOfStepsAndOnlyAFinishedFillTellsItsListenersOnce()
    {
        container.Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
        container.BindSelf<CubeColorManager>();
        container.BindSelf<CubeCache>();
        container.BindSelf<CubeRegistry2>();
        container.Bind<IHudController>().AsInstance(Recorder.Of<IHudController>(out _));
        container.BindSelf<PaintFillAnimator>();
        // Three blocks in a row: a fill from either end takes three waves, a step of its bar each.
        IVoxelGrid grid = container.Build<IVoxelGrid>();
        // Three groups at x 3, 4 and 5. Each new group and the one before it have ipe called each
        // way, and each cube is registered with its own CubeColorUpdater object.
        CubeGroup previous = null;
        for (byte x = 3; x < 6; x++)
        {
            CubeGroup group = new CubeGroup();
            CubeEntity cube = new CubeEntity(group, new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, new Byte3(x, 0, 3), 0);
            group.AddCube(cube);
            if (previous != null)
            {
                previous.ipe(group);
                group.ipe(previous);
            }
            previous = group;
            grid.RegisterVoxelObject(new Byte3(x, 0, 3), cube, New<CubeColorUpdater>("Cube", root).gameObject);
        }
        PaintFillAnimator fill = container.Build<PaintFillAnimator>();
        fill.progressView = New<PaintFillProgressView>("FillProgress", root);
        fill.progressView.progressBar = New<UIProgressBar>("Bar", root);
        ColorSchemeData green = new ColorSchemeData(4, Color.green, Color.white, Color.white, true);
        int completed = 0;
        // completed counts every call to the completed callback over both fills.
        fill.AddCompletedCallback(() => completed++);

        // A fill from one end, stopped at once and reverted; then a fill from the other end.
        fill.StartFill(new Byte3(3, 0, 3), 4, green);
        // The fill from x 3 is completed at once. Frames then run, each after a 20 ms sleep, until
        // the animator is no longer finishing.
        fill.CompleteFill();
        Run(() => { System.Threading.Thread.Sleep(20); return !fill.IsFinishing(); });
        // The fill from x 5 is ticked every 50 ms until its bar moves. It must then read 1/3, one
        // step of three, so none of the count was left from the first fill.
        fill.StartFill(new Byte3(5, 0, 3), 4, green);
        Run(() => { System.Threading.Thread.Sleep(50); fill.Tick(); return fill.progressView.progressBar.value > 0f; });

        Assert.Equal(1f / 3f, fill.progressView.progressBar.value, 3);
        // Only the fill run to its end tells its listeners, and once.
        Run(() => { System.Threading.Thread.Sleep(50); fill.Tick(); return !fill.IsRunning(); });
        // Ticks continue until the second fill stops running. A count of 1 means the first,
        // stopped fill added no call.
        Assert.Equal(1, completed);
    }

    [Fact]
    public void ANudgeInBuildModeMovesTheRobotsCubesACellUnlessOneWouldLeaveTheGrid()
    {
        container.Bind<IModeSwitcher>().AsSingle<CursorModeController>();
        container.BindSelf<CubeRotationNotifier>();
        container.BindSelf<CubeRotationService>();
        container.BindSelf<CubeEditingController>();
        IVoxelGrid grid = container.Build<IVoxelGrid>();
        Byte3 cell = new Byte3(3, 0, 3), right = new Byte3(4, 0, 3);
        GameObject cube = New<BoxCollider>("Cube", root).gameObject;
        grid.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), cube);
        CubeEditingController editing = container.Build<CubeEditingController>();
        // Build mode's screens lock the cursor, as the screen manager does on the way in.
        container.Build<IModeSwitcher>().EnterModeThree();
        container.Build<IModeSwitcher>().EnterModeFive();
        AxisValueBuffer nudge = new AxisValueBuffer();
        // An X of +1 moves the cube from (3,0,3) to (4,0,3). The Y of -1 that follows would take y
        // from 0 to -1, outside the grid, so no move is made.
        nudge.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_X, 1f);
        editing.HandleEditingInput(nudge);
        // Handling a nudge doesn't reset the X value here, so the X value is set back to 0 for the
        // second call to test Y alone.
        nudge.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_X, 0f);
        nudge.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_Y, -1f);
        editing.HandleEditingInput(nudge);

        // The old cell must be empty, the cube's object must be at (4,0,3), and its local position
        // must be that cell's world position.
        Assert.Null(grid.GetCellView(cell));
        Assert.Equal(cube, grid.GetCellView(right).GetGameObject());
        Assert.Equal(TargetGridMath.ToWorldPosition(right, Simulation.Hardware.Weapons.TargetType.Player), cube.transform.localPosition);
    }

    [Fact]
    public void CentreRobotMovesTheRobotToTheMiddleCellOfTheBuildLevel()
    {
        container.BindSelf<CubeRotationNotifier>();
        container.BindSelf<CubeRotationService>();
        IVoxelGrid grid = container.Build<IVoxelGrid>();
        // Clicking the button moves the cube from (25,0,3) to (24,0,24). Both the grid entry and
        // the object's local position follow.
        Byte3 cell = new Byte3(25, 0, 3), middle = new Byte3(24, 0, 24);
        GameObject cube = New<BoxCollider>("Cube", root).gameObject;
        grid.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), new PersistentCubeData { cubeType = new CubeTypeID(0x1234) }, cell, 0), cube);
        CentreRobotButton button = New<CentreRobotButton>("CentreRobotButton", root);
        container.Inject(button);

        UICamera.Notify(button.gameObject, "OnClick", null);

        Assert.Equal(cube, grid.GetCellView(middle).GetGameObject());
        Assert.Equal(TargetGridMath.ToWorldPosition(middle, Simulation.Hardware.Weapons.TargetType.Player), cube.transform.localPosition);
    }

    [Fact]
    public void TheCentreOfMassKeyTurnsItsViewOnAndOffAndTheNextStartKeepsTheChoice()
    {
        container.BindSelf<CenterOfMassToggle>();
        CenterOfMassToggle toggle = container.Build<CenterOfMassToggle>();
        // The toggle starts disabled, so the first key press turns it on.
        toggle.SetEnabled(false);
        AxisValueBuffer key = new AxisValueBuffer();
        key.SetAxisValue(EditingInputAxis.TOGGLE_CENTER_OF_MASS, 1f);

        toggle.HandleEditingInput(key);
        Assert.True(toggle.GetEnabled());
        // Handling the key resets its axis value to 0, so the same buffer must be set again for
        // the second press.
        Assert.Equal(0f, key[EditingInputAxis.TOGGLE_CENTER_OF_MASS]);
        // A new toggle injected from the container reads the same enabled state, so the choice
        // outlives the instance that made it.
        Assert.True(container.Inject(new CenterOfMassToggle()).GetEnabled());
        key.SetAxisValue(EditingInputAxis.TOGGLE_CENTER_OF_MASS, 1f);
        toggle.HandleEditingInput(key);

        Assert.False(container.Inject(new CenterOfMassToggle()).GetEnabled());
    }

    [Fact]
    public void ASavedRobotGoesToTheServerUnderItsSlotAndNameAndTheServersVerdictComesBack()
    {
        // The server answers request 41 with this verdict in parameter 47.
        server.verdict = ValidationErrorCode.INSUFFICIENT_CPU;
        ItemData robot = new ItemData(new MachineModel(), new MachineWeaponOrder(new int[5]));
        // A task request built from the robot's item data saves it for the selected slot. The
        // answer's callback keeps what comes back.
        ITaskRequest save = container.Build<IServiceRequestFactory>().Create<ITaskRequest, ItemData>(robot);
        SlotItem saved = null;
        save.SetAnswer(new ServiceAnswer<SlotItem>(answer => saved = answer, failed => { }));

        save.Execute();
        Run(() => saved != null);

        // The save carries Bravo's slot 2 in parameter 45 and its name in parameter 54. The
        // verdict comes back in the answer's slot field, and the entity for id 2 now holds a
        // model.
        Assert.Equal(2, server.Asked(41)[0].Parameters[45]);
        Assert.Equal("Bravo", server.Asked(41)[0].Parameters[54]);
        Assert.Equal(ValidationErrorCode.INSUFFICIENT_CPU, (ValidationErrorCode)saved.slot);
        Assert.NotNull(GlobalState.EntityById[2].model);
    }

    /// <summary>
    /// Build mode's placing as the hub joins it: a cube type whose prefab is one cell, a cube of the
    /// robot in the grid at that cell, the camera and the pointer on its front face, and the ghost
    /// cube with its caster; the chosen cube is that type.
    /// </summary>
    IVoxelGrid PlacementScene(Byte3 cell)
    {
        GameObject prefab = new GameObject("Prefab");
        prefab.transform.SetParent(root.transform, false);
        CubeInstance prefabCube = prefab.AddComponent<CubeInstance>();
        // The prefab is one cell: an editor cube whose collider is 0.2 across, the same size as
        // the robot's cube.
        prefabCube.editorCube = New<BoxCollider>("Cube", prefab).gameObject;
        prefabCube.editorCube.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
        CubeTypeData cubeType = (CubeTypeData)Activator.CreateInstance(typeof(CubeTypeData), true);
        cubeType.cubeData = new PersistentCubeData { cubeType = new CubeTypeID(0x1234) };
        cubeType.prefab = prefab;
        // The catalog recorder answers true to ContainsCubeType and this type's data to
        // GetCubeTypeData for any id asked.
        container.Bind<CubeCatalog>().AsInstance(Recorder.Of<CubeCatalog>(out Recorder catalog));
        catalog.answers["ContainsCubeType"] = true;
        catalog.answers["GetCubeTypeData"] = cubeType;
        container.Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
        // CubePlacementService is bound both as CubeEventsSource and as itself.
        container.Bind<CubeEventsSource>().AsSingle<CubePlacementService>();
        container.BindSelf<CubePlacementService>();
        container.Bind<CubeFactory>().AsSingle<CubeFactory2>();
        container.Bind<CubeColorUpdaterRegistry>().AsSingle<CubeTypeSelector>();
        container.Bind<AssetCatalog>().AsSingle<CubePlacementHandler>();
        container.BindSelf<CubeRotationNotifier>();
        container.BindSelf<PhysicsCollisionTicker>();
        container.BindSelf<GhostCubeService>();
        container.BindSelf<GameObjectPool>();
        IVoxelGrid grid = container.Build<IVoxelGrid>();
        BoxCollider cube = New<BoxCollider>("Cube", root);
        cube.size = Vector3.one * 0.2f;
        // The robot's cube is placed at its cell's world position, with the camera five units
        // behind it on z and the pointer at the screen centre, so the pointer lands on its front
        // face.
        cube.transform.position = TargetGridMath.ToWorldPosition(cell, Simulation.Hardware.Weapons.TargetType.Player);
        grid.RegisterVoxelObject(cell, new CubeEntity(new CubeGroup(), cubeType.cubeData, cell, 0), cube.gameObject);
        Camera camera = New<Camera>("Camera", root);
        camera.tag = "MainCamera";
        camera.transform.position = cube.transform.position - new Vector3(0f, 0f, 5f);
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        GameObject ghost = new GameObject("GhostCube");
        ghost.transform.SetParent(root.transform, false);
        ghost.AddComponent<GhostCube>();
        container.Inject(ghost.AddComponent<GhostCubeCaster>());
        // The chosen type is set last, after the grid and the ghost exist.
        container.Build<CubeColorUpdaterRegistry>().SetCubeType(new CubeTypeID(0x1234));
        return grid;
    }

    /// <summary>
    /// Builds a CubeSelector for one screen type under root, with its confirm popup and
    /// don't-show-again toggle, and injects it. Tests then read or drive it through its chain.
    /// </summary>
    CubeSelector Selector(ScreenType type)
    {
        CubeSelector selector = New<CubeSelector>(type.ToString(), root);
        selector.screenType = type;
        selector.buildConfirmPopup = New<Transform>("Confirm", selector.gameObject).gameObject;
        selector.dontShowAgainCheckbox = New<UIToggle>("DontShowAgain", selector.gameObject);
        container.Inject(selector);
        return selector;
    }

    /// <summary>
    /// Builds the garage's option buttons with their normal and read-only groups and copy button,
    /// and injects them. Tests send their ButtonType values from its transform.
    /// </summary>
    GarageOptionsView OptionsView()
    {
        GarageOptionsView buttons = New<GarageOptionsView>("GarageOptions", root);
        buttons.garageButtons = New<Transform>("Buttons", buttons.gameObject).gameObject;
        buttons.readOnlyGarageButtons = New<Transform>("ReadOnlyButtons", buttons.gameObject).gameObject;
        buttons.copyButton = New<UIButton>("Copy", buttons.gameObject);
        container.Inject(buttons);
        return buttons;
    }

    /// <summary>
    /// Returns the first slot whose label shows the given name, or null if none does.
    /// GetComponentsInChildren(false) skips inactive slots, including the prefab's template.
    /// </summary>
    GarageSlot Slot(string robot)
    {
        foreach (GarageSlot slot in view.GetComponentsInChildren<GarageSlot>(false))
            if (slot.robotNameLabel.text == robot)
                return slot;
        return null;
    }

    /// <summary>
    /// Checks done before each frame and runs at most frames frames. A condition already true runs
    /// none, and Run(() =&gt; false, 5) runs exactly five.
    /// </summary>
    void Run(Func<bool> done, int frames = 40)
    {
        for (int frame = 0; frame < frames && !done(); frame++)
            EngineHost.RunFrame();
    }

    /// <summary>
    /// The prefab is inactive, so the template runs no component code. Its name input starts hidden
    /// and is the object that the rename toggle shows.
    /// </summary>
    GameObject SlotPrefab()
    {
        GameObject prefab = new GameObject("GarageSlot");
        prefab.SetActive(false);
        GarageSlot slot = prefab.AddComponent<GarageSlot>();
        slot.buttonBroadcaster = New<SlotButtonBroadcaster>("Button", prefab);
        slot.robotNameInput = New<UIInput>("Name", prefab);
        slot.toggleButtonBroadcaster = New<UIToggleButtonBroadcaster>("Rename", prefab);
        slot.toggleButtonBroadcaster.toggleObject = slot.robotNameInput.gameObject;
        slot.robotNameInput.gameObject.SetActive(false);
        slot.robotNameLabel = New<UILabel>("Label", prefab);
        slot.thumbnail = New<UITexture>("Thumbnail", prefab);
        slot.selectedHighlight = New<Transform>("Selected", prefab).gameObject;
        return prefab;
    }

    /// <summary>
    /// An inactive GenericLoadingScreen with its message, progress slider, extra-message container
    /// and background, registered with the factory under whichever name a test needs.
    /// </summary>
    GameObject LoadingScreen()
    {
        GameObject loading = new GameObject("LoadingScreen");
        loading.SetActive(false);
        GenericLoadingScreen screen = loading.AddComponent<GenericLoadingScreen>();
        screen.label = New<UILabel>("Message", loading);
        screen.slider = New<UISlider>("Progress", loading);
        screen.additionalMessageContainer = New<Transform>("Additional", loading).gameObject;
        screen.additionalMessageLabel = New<UILabel>("Text", loading);
        screen.background = New<UIWidget>("Background", loading);
        return loading;
    }

    /// <summary>
    /// Creates a named child of parent, keeping local transform values.
    /// </summary>
    static T New<T>(string name, GameObject parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // When T is Transform, the GameObject already has one and no second can be added, so
        // GetComponent is tried first.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// An interface of the hub that the garage's jobs only call: each call is kept, and answers
    /// what the test set for it or the default of its type.
    /// </summary>
    public class Recorder : DispatchProxy
    {
        /// <summary>
        /// Every call in order, with its method name and arguments.
        /// </summary>
        readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
        /// <summary>
        /// Answers are keyed by method name only, so every overload and argument list gets the same
        /// answer.
        /// </summary>
        public readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        public static T Of<T>(out Recorder recorder)
        {
            // The object Create returns is both T and a Recorder, so the same instance is handed
            // out as the interface and as the recorder.
            T proxy = Create<T, Recorder>();
            recorder = (Recorder)(object)proxy;
            return proxy;
        }

        public List<object[]> Calls(string method)
        {
            return calls.FindAll(call => call.Key == method).ConvertAll(call => call.Value);
        }

        /// <summary>
        /// Returns the first argument of the latest call to the method, cast to T. With no such
        /// call, the index is -1 and the lookup throws.
        /// </summary>
        public T Last<T>(string method)
        {
            List<object[]> made = Calls(method);
            return (T)made[made.Count - 1][0];
        }

        /// <summary>
        /// Records the call, then returns the answer set for the method's name. With no answer set,
        /// a value-type return gets its default (0, false or the zero enum value), and void and
        /// reference returns get null.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
            if (answers.ContainsKey(method.Name))
                return answers[method.Name];
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    // The web server: its connection opens with the anti-cheat challenge, and it answers the
    // garage's operations from what it holds.
    sealed class WebServer : PhotonServer
    {
        public readonly List<OperationRequest> asked = new List<OperationRequest>();
        /// <summary>
        /// The slot limit given in reply to request 60; the constructor's load leaves it at 3.
        /// </summary>
        public uint slotLimit = 3;
        public ValidationErrorCode verdict;
        public int[] weaponOrder = new int[5];
        /// <summary>
        /// When set, a request with this code fails with return code -1 before any other answer is
        /// made.
        /// </summary>
        public byte? failing;

        public List<OperationRequest> Asked(byte operation)
        {
            return asked.FindAll(request => request.OperationCode == operation);
        }

        /// <summary>
        /// Each request is recorded before it is answered. The response echoes the operation code,
        /// fills parameters for the codes handled below, and leaves them empty for any other code.
        /// </summary>
        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            OperationResponse response = new OperationResponse { OperationCode = request.OperationCode, Parameters = new Dictionary<byte, object>() };
            asked.Add(request);
            if (request.OperationCode == failing)
                response.ReturnCode = -1;
            else if (request.OperationCode == 160 || request.OperationCode == 18)
                response.Parameters[12] = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            else if (request.OperationCode == 41)
                response.Parameters[47] = (int)verdict;
            else if (request.OperationCode == 33)
                response.Parameters[33] = new byte[0];
            else if (request.OperationCode == 43)
            {
                // Request 43 echoes the asked slot. It answers with an empty machine model, the
                // current weaponOrder, and zero and false values.
                response.Parameters[45] = request.Parameters[45];
                response.Parameters[46] = new MachineModel().ToByteArray();
                response.Parameters[52] = weaponOrder;
                response.Parameters[59] = 0;
                response.Parameters[60] = new bool[3];
            }
            else if (request.OperationCode == 60)
                response.Parameters[68] = (int)slotLimit;
            else if (request.OperationCode == 40)
            {
                // A robot made of prebuilt parts (op 10) takes a new slot, which is selected.
                bool made = Asked(10).Count > 0;
                // With no made robot, slot 2 is selected from ids 1 and 2. Once request 10 has
                // been seen, slot 3 is selected from ids 1, 2 and 3, with Charlie added.
                response.Parameters[43] = made ? 3 : 2;
                response.Parameters[58] = made ? new object[] { 1, 2, 3 } : new object[] { 1, 2 };
                Dictionary<int, Hashtable> robots = new Dictionary<int, Hashtable> { { 1, Robot("Alpha") }, { 2, Robot("Bravo") } };
                if (made)
                    robots[3] = Robot("Charlie");
                response.Parameters[44] = robots;
            }
            return response;
        }

        /// <summary>
        /// Builds one robot's entry in the load answer: the name under its looked-up key and every
        /// other looked-up field set to 0, false, or an empty collection.
        /// </summary>
        static Hashtable Robot(string name)
        {
            Hashtable robot = new Hashtable();
            robot[StringLookup.Lookup(1458747110)] = name;
            foreach (uint key in new uint[] { 1458808214, 1458808312, 1458808103, 1458808087, 1458808071, 1458808172, 1458808144, 1458753348, 1458761403 })
                robot[StringLookup.Lookup(key)] = 0;
            robot[StringLookup.Lookup(1458808308)] = false;
            robot[StringLookup.Lookup(1458807952)] = false;
            robot[StringLookup.Lookup(1458808293)] = new Dictionary<string, int>();
            robot[StringLookup.Lookup(1458808277)] = new int[0];
            robot[StringLookup.Lookup(1458807981)] = new bool[3];
            return robot;
        }
    }
}
