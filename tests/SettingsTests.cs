/*
 * Xunit facts that run the hub's settings jobs through their own classes: key bindings saved and
 * loaded, joystick element names, settings screen volumes, the pause menu's quit confirmation, and
 * the tutorial start and skip commands against a recording Photon server. The facts share one
 * xunit collection, so they do not run in parallel, and they change static state: the signed-in
 * user, PhotonServer.Current, Rewired's joysticks, the save file and WorldSwitchController's
 * static properties. Each fact that changes such state puts it back in its finally block.
 * CloseConnections runs before PhotonServer.Current is replaced, and HubContainer binds what the
 * world-switching commands resolve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ExitGames.Client.Photon;
using Mothership;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// The hub's settings side, each job through its own classes as the hub's container joins them.
[Collection("EngineHost")]
public class SettingsTests
{
    [Fact]
    public void AKeyBoundOnTheControlsScreenIsSavedAndLoadedBackAfterTheDefaultsReturn()
    {
        // A signed-in user is set before the save manager is made and is cleared again in finally.
        Authentication.User.Initialize("controls-test", null, "token", false, null);
        SaveDataManager save = new SaveDataManager();
        try
        {
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            // The hub's Esc action, whose keyboard row is the 57th action's first.
            ActionElementBinding escape = new InputBindingsBuilder().BuildCategories()[0].Items[168];
            // The key must be held down through a frame so that the keyboard poll sees it.
            EngineHost.KeyDown(KeyCode.Escape);
            EngineHost.RunFrame();
            PollingAssignment polled = new PollingAssignment(Rewired.ControllerType.Keyboard);
            Assert.True(polled.PollInput());
            EngineHost.KeyUp(KeyCode.Escape);
            // Assigning after the key is released binds Esc to the chosen action in the live maps.
            escape.AssignPolledElement(polled);
            save.Save();
            // After saving, a reset to defaults empties the action's label, so the ESCAPE label
            // seen later can only come from the save file.
            save.ResetToDefaultMaps();
            Assert.Equal(string.Empty, PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));

            save.Load();

            Assert.Equal("ESCAPE", PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));
        }
        finally
        {
            // Deleting the file and resetting the maps leaves defaults for later tests.
            save.DeleteSaveFile();
            save.ResetToDefaultMaps();
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    [Fact]
    public void TwoJoysticksOfOneKindGiveTheControlsScreenOneNameForEachOfTheirElements()
    {
        // This is Rewired's live list, so the joysticks added below have to be removed in finally.
        IList<Rewired.Joystick> joysticks = Rewired.ReInput.controllers.Joysticks;
        try
        {
            // Both pads are the same kind, with an axis listed among both the axis and the element
            // identifiers, and a button.
            for (int pad = 0; pad < 2; pad++)
            {
                Rewired.Joystick joystick = new Rewired.Joystick { id = pad };
                Rewired.ControllerElementIdentifier stick = new Rewired.ControllerElementIdentifier { id = 0, name = "Left Stick X", elementType = Rewired.ControllerElementType.Axis };
                joystick.AxisElementIdentifiers.Add(stick);
                joystick.ElementIdentifiers.Add(stick);
                joystick.ElementIdentifiers.Add(new Rewired.ControllerElementIdentifier { id = 1, name = "Button A", elementType = Rewired.ControllerElementType.Button });
                joysticks.Add(joystick);
            }

            Dictionary<string, string> names = new InputBindingsBuilder().GetJoystickNameMap();

            Assert.Equal("Left Stick X", names["Left Stick X"]);
            // Two pads with the same button still give exactly one "Button A" entry among the
            // names.
            Assert.Single(names.Values, name => name == "Button A");
        }
        finally
        {
            joysticks.Clear();
        }
    }

    [Fact]
    public void VolumesKeptWithOkAreShownWhenTheSettingsScreenOpensAgain()
    {
        PhotonServer previous = PhotonServer.Current;
        // Connections are closed before the server is replaced and again in finally, before the
        // earlier server comes back.
        CloseConnections();
        PhotonServer.Current = new GameServer.Server();
        Authentication.User.Initialize("settings-test", null, "session", false, null);
        GameObject root = new GameObject("Settings");
        try
        {
            // The hub's container joins the screen to its HUD state, the volumes, the privacy flags
            // that the signed-in user's session gives and the languages.
            Container container = new Container();
            container.Bind<ScreenNavigator>().AsInstance(GarageTests.Recorder.Of<ScreenNavigator>(out _));
            container.Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
            container.BindSelf<SettingsScreenComponent>();
            container.BindSelf<AudioVolumeSettings>();
            container.BindSelf<PrivacySettings>();
            container.BindSelf<LanguageService>();
            // The widgets are made as children of the screen's root, so destroying the root in
            // finally removes them all.
            SettingsScreen view = root.AddComponent<SettingsScreen>();
            view.masterVolume = New<UISlider>("MasterVolume", root);
            view.musicVolume = New<UISlider>("MusicVolume", root);
            view.sfxVolume = New<UISlider>("SfxVolume", root);
            view.quality = New<UIPopupList>("Quality", root);
            view.hidden = New<UIToggle>("Hidden", root);
            view.muted = New<UIToggle>("Muted", root);
            view.language = New<UILabel>("Language", root);
            view.languageButtonTemplate = New<UILanguageButton>("LanguageTemplate", New<UIWidget>("Languages", root).gameObject);
            view.languageButtonTemplate.label = view.languageButtonTemplate.gameObject.AddComponent<UILabel>();
            // The language button template stays inactive.
            view.languageButtonTemplate.gameObject.SetActive(false);
            // The view is injected before the screen is built.
            container.Inject(view);
            SettingsScreenComponent screen = container.Build<SettingsScreenComponent>();
            // GetSyncState writes the stored settings into the sliders; after that the test sets
            // the values it will keep.
            screen.GetSyncState();
            view.masterVolume.value = 0.35f;
            view.musicVolume.value = 0.45f;
            view.sfxVolume.value = 0.55f;

            // The OK press followed by screen.IsOwner keeps 0.35, 0.45 and 0.55, so zeroing the
            // sliders and syncing again brings those values back.
            view.Listen(ButtonType.SettingsOk);
            screen.IsOwner();
            view.masterVolume.value = view.musicVolume.value = view.sfxVolume.value = 0f;
            screen.GetSyncState();

            Assert.Equal(new[] { 0.35f, 0.45f, 0.55f }, new[] { view.masterVolume.value, view.musicVolume.value, view.sfxVolume.value });
        }
        finally
        {
            // These PlayerPrefs keys are deleted so later tests start without them.
            foreach (string volume in new[] { "HueShift", "BrightnessShift", "SaturationShift" })
                PlayerPrefs.DeleteKey(volume);
            UnityEngine.Object.Destroy(root);
            CloseConnections();
            PhotonServer.Current = previous;
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    [Fact]
    public void ThePauseMenuThatEscOpensOverTheGarageAsksBeforeItQuits()
    {
        // The hub's pause screen, which the navigator opens on Esc, and its menu in the scene.
        Container container = new Container();
        container.Bind<ScreenNavigator>().AsInstance(GarageTests.Recorder.Of<ScreenNavigator>(out _));
        container.Bind<FlagHandlerBase>().AsSingle<NullFlagHandler>();
        container.Bind<GameContextRoot>().AsSingle<SessionServiceImpl>();
        GameObject pause = new GameObject("PauseMenu");
        PauseMenuWidgetMothership menu = pause.AddComponent<PauseMenuWidgetMothership>();
        // Slot 0 is the garage layout and slot 2 the build mode layout; slot 1 is left null.
        menu.layouts = new[] { New<UIWidget>("Garage", pause).gameObject, null, New<UIWidget>("BuildMode", pause).gameObject };
        menu.confirmQuitDialog = New<UIWidget>("ConfirmQuit", pause).gameObject;
        menu.confirmQuitDialog.SetActive(false);
        pause.SetActive(false);
        try
        {
            container.Inject(menu);
            // The built GameContextRoot is used through its IHudState interface.
            IHudState screen = (IHudState)container.Build<GameContextRoot>();
            screen.GetSyncState();
            Assert.True(screen.IsSynced());
            // Once synced over the garage, only the garage layout is shown.
            Assert.True(menu.layouts[0].activeSelf && !menu.layouts[2].activeSelf);

            // Quit first shows the confirm dialog and does not quit; only Confirm sets
            // QuitRequested.
            menu.Listen(ButtonType.QuitGame);
            Assert.True(menu.confirmQuitDialog.activeSelf);
            Assert.False(EngineHost.QuitRequested);
            menu.Listen(ButtonType.Confirm);

            Assert.True(EngineHost.QuitRequested);
        }
        finally
        {
            // QuitRequested is static, so it is reset for later tests.
            EngineHost.QuitRequested = false;
            UnityEngine.Object.Destroy(pause);
        }
    }

    [Fact]
    public void TheTutorialButtonSendsTheFirstTutorialStageOnceItsKeysAreBoundAndStartsTheTestMode()
    {
        PhotonServer previous = PhotonServer.Current;
        CloseConnections();
        RecordingServer server = new RecordingServer();
        PhotonServer.Current = server;
        Authentication.User.Initialize("tutorial-test", null, "session", false, null);
        SaveDataManager save = new SaveDataManager();
        GameObject root = new GameObject("Tutorial");
        // A no-op loader is registered for the scene name, so the world switch can load it in this
        // host.
        EngineHost.RegisterScene(SceneLoader.SceneName, () => { });
        try
        {
            // The two keys that the tutorial asks for, bound on the controls screen.
            foreach (int row in new[] { 69, 78 })
            {
                KeyCode key = row == 69 ? KeyCode.I : KeyCode.T;
                EngineHost.KeyDown(key);
                EngineHost.RunFrame();
                PollingAssignment polled = new PollingAssignment(Rewired.ControllerType.Keyboard);
                Assert.True(polled.PollInput());
                EngineHost.KeyUp(key);
                EngineHost.RunFrame();
                new InputBindingsBuilder().BuildCategories()[0].Items[row].AssignPolledElement(polled);
            }
            save.Save();
            // Saving and loading again means the bindings the tutorial checks come from the save
            // file.
            save.Load();
            // What the hub's container gives the tutorial button's command.
            Container container = HubContainer(root);
            container.BindSelf<InfoDialogComponent>();
            container.BindSelf<CommandInvoker>();
            GameObject button = New<TutorialButton>("TutorialButton", root).gameObject;
            container.Inject(button.GetComponent<TutorialButton>());

            // A click on the button runs its command; frames then run, up to 100, until the test
            // run mode starts.
            UICamera.Notify(button, "OnClick", null);
            for (int frame = 0; frame < 100 && !WorldSwitchController.IsTestRun(); frame++)
                EngineHost.RunFrame();

            // The stage request's parameter 120 was 0, and the server answered with return code 0.
            Assert.Equal(new object[] { 0, (short)0 }, server.stage);
            // The robot (43) is loaded once, after the stage (120) was sent.
            Assert.Equal(new byte[] { 120, 43 }, server.asked.FindAll(op => op == 120 || op == 43));
            Assert.True(WorldSwitchController.IsTestRun());
        }
        finally
        {
            // The switch loads the hub's scene again, and leaves the world's state as it found it.
            for (int frame = 0; frame < 100 && root != null; frame++)
                EngineHost.RunFrame();
            FieldInfo world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic);
            // The private static properties are replaced with a fresh instance made through its
            // non-public constructor.
            world.SetValue(null, Activator.CreateInstance(world.FieldType, true));
            save.DeleteSaveFile();
            save.ResetToDefaultMaps();
            CloseConnections();
            PhotonServer.Current = previous;
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    [Fact]
    public void SkippingTheTutorialLoadsTheRobotOnceAfterThePreloadAndThePermissionsThenReturnsToTheGarage()
    {
        PhotonServer previous = PhotonServer.Current;
        CloseConnections();
        RecordingServer server = new RecordingServer();
        PhotonServer.Current = server;
        Authentication.User.Initialize("skip-test", null, "session", false, null);
        GameObject root = new GameObject("Skip");
        EngineHost.RegisterScene(SceneLoader.SceneName, () => { });
        try
        {
            // What the hub's container gives the pause menu's command.
            Container container = HubContainer(root);

            // The command comes from the bound ICommandFactory and runs at once.
            container.Build<ICommandFactory>().Build<StartupCommand2>().Execute();
            for (int frame = 0; frame < 100 && root != null; frame++)
                EngineHost.RunFrame();

            // The robot (43) is loaded once, in its turn, and the hub's scene loaded again after it.
            Assert.Equal(new byte[] { 125, 121, 43 }, server.asked.FindAll(op => op == 125 || op == 121 || op == 43));
            // The root counts as null once the scene reload has destroyed it.
            Assert.True(root == null);
        }
        finally
        {
            for (int frame = 0; frame < 100 && root != null; frame++)
                EngineHost.RunFrame();
            FieldInfo world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic);
            world.SetValue(null, Activator.CreateInstance(world.FieldType, true));
            CloseConnections();
            PhotonServer.Current = previous;
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    /// <summary>
    /// What the hub's container gives the commands that switch worlds: requests, commands, the
    /// loading screen's prefab and the screens.
    /// </summary>
    static Container HubContainer(GameObject root)
    {
        // The navigator recorder is bound both as ScreenNavigator and as GuiScreenService, so both
        // resolve to one object.
        Container container = new Container();
        ScreenNavigator navigator = GarageTests.Recorder.Of<ScreenNavigator>(out _);
        GameObjectFactory factory = new GameObjectFactory(GarageTests.Recorder.Of<Svelto.Context.Legacy.IUnityContextHierarchyChangedListener>(out _));
        GameObject loading = New<GenericLoadingScreen>("LoadingScreen", root).gameObject;
        loading.GetComponent<GenericLoadingScreen>().label = loading.AddComponent<UILabel>();
        loading.GetComponent<GenericLoadingScreen>().background = New<UIWidget>("Background", loading);
        // The loading screen object is inactive and registered under two prefab names, so either
        // name gives this object.
        loading.SetActive(false);
        factory.RegisterPrefab(loading, StringLookup.Lookup(1458754814), null);
        factory.RegisterPrefab(loading, StringLookup.Lookup(1458771660) + StringLookup.Lookup(1458756879), null);
        container.Bind<IServiceRequestFactory>().AsSingle<ItemRelationSetup>();
        container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
        container.Bind<IGameObjectFactory>().AsInstance(factory);
        container.Bind<ScreenNavigator>().AsInstance(navigator);
        container.Bind<GuiScreenService>().AsInstance(navigator);
        container.BindSelf<EnabledState>();
        container.BindSelf<WorldSwitchController>();
        container.BindSelf<LoadingScreenController>();
        return container;
    }

    /// <summary>
    /// The game's servers' stand-in, which keeps the tutorial stage that it was sent and its answer.
    /// </summary>
    sealed class RecordingServer : PhotonServer
    {
        /// <summary>
        /// Each call is forwarded to a real game server, whose answers go back unchanged.
        /// </summary>
        readonly PhotonServer server = new GameServer.Server();
        public object[] stage;
        public readonly List<byte> asked = new List<byte>();

        public override bool OnConnect(PhotonServerConnection connection)
        {
            return server.OnConnect(connection);
        }

        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            OperationResponse response = server.OnOperationRequest(connection, request);
            // The code is recorded after forwarding, so the list keeps the order in which requests
            // were answered.
            asked.Add(request.OperationCode);
            if (request.OperationCode == (byte)Services.Web.Photon.WebServicesOperationCode.UpdateTutorialStage)
                stage = new object[] { request.Parameters[120], response.ReturnCode };
            return response;
        }

        public override void OnDisconnect(PhotonServerConnection connection)
        {
            server.OnDisconnect(connection);
        }
    }

    /// <summary>
    /// Closes the client's connections as the login screen does, so that the test's server sees its own.
    /// </summary>
    static void CloseConnections()
    {
        SharedServices.ResetInstance();
        SharedState.ResetAll();
        GlobalEventBus.Shutdown();
        ServiceSingleton.ReleaseInstance();
        ChatSingleton.ResetAll();
        // Three frames run after the resets.
        for (int frame = 0; frame < 3; frame++)
            EngineHost.RunFrame();
    }

    static T New<T>(string name, GameObject parent) where T : Component
    {
        GameObject child = new GameObject(name);
        // False keeps the child's local transform, so it sits at its parent's position.
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }
}
