using System;
using System.IO;
using ExitGames.Client.Photon;
using Mothership;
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
        Authentication.User.Initialize("controls-test", null, "token", false, null);
        SaveDataManager save = new SaveDataManager();
        try
        {
            Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
            // The hub's Esc action, whose keyboard row is the 57th action's first.
            ActionElementBinding escape = new InputBindingsBuilder().BuildCategories()[0].Items[168];
            EngineHost.KeyDown(KeyCode.Escape);
            EngineHost.RunFrame();
            PollingAssignment polled = new PollingAssignment(Rewired.ControllerType.Keyboard);
            Assert.True(polled.PollInput());
            EngineHost.KeyUp(KeyCode.Escape);
            escape.AssignPolledElement(polled);
            save.Save();
            save.ResetToDefaultMaps();
            Assert.Equal(string.Empty, PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));

            save.Load();

            Assert.Equal("ESCAPE", PlayerInputService.GetInstance().GetButtonKeyLabel(StringLookup.Lookup(1458754174)));
        }
        finally
        {
            save.DeleteSaveFile();
            save.ResetToDefaultMaps();
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    [Fact]
    public void VolumesKeptWithOkAreShownWhenTheSettingsScreenOpensAgain()
    {
        PhotonServer previous = PhotonServer.Current;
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
            view.languageButtonTemplate.gameObject.SetActive(false);
            container.Inject(view);
            SettingsScreenComponent screen = container.Build<SettingsScreenComponent>();
            screen.GetSyncState();
            view.masterVolume.value = 0.35f;
            view.musicVolume.value = 0.45f;
            view.sfxVolume.value = 0.55f;

            view.Listen(ButtonType.SettingsOk);
            screen.IsOwner();
            view.masterVolume.value = view.musicVolume.value = view.sfxVolume.value = 0f;
            screen.GetSyncState();

            Assert.Equal(new[] { 0.35f, 0.45f, 0.55f }, new[] { view.masterVolume.value, view.musicVolume.value, view.sfxVolume.value });
        }
        finally
        {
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
        menu.layouts = new[] { New<UIWidget>("Garage", pause).gameObject, null, New<UIWidget>("BuildMode", pause).gameObject };
        menu.confirmQuitDialog = New<UIWidget>("ConfirmQuit", pause).gameObject;
        menu.confirmQuitDialog.SetActive(false);
        pause.SetActive(false);
        try
        {
            container.Inject(menu);
            IHudState screen = (IHudState)container.Build<GameContextRoot>();
            screen.GetSyncState();
            Assert.True(screen.IsSynced());
            Assert.True(menu.layouts[0].activeSelf && !menu.layouts[2].activeSelf);

            menu.Listen(ButtonType.QuitGame);
            Assert.True(menu.confirmQuitDialog.activeSelf);
            Assert.False(EngineHost.QuitRequested);
            menu.Listen(ButtonType.Confirm);

            Assert.True(EngineHost.QuitRequested);
        }
        finally
        {
            EngineHost.QuitRequested = false;
            UnityEngine.Object.Destroy(pause);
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
        for (int frame = 0; frame < 3; frame++)
            EngineHost.RunFrame();
    }

    static T New<T>(string name, GameObject parent) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }
}
