/*
 * Each test drives the hub's matchmaking through a Lobby, then runs engine frames until the chosen
 * map is the active scene or some other condition holds. The Lobby builds an IoC container with
 * the hub's bindings and makes GameServer.Server and GameServer.Battle the current Photon and
 * network servers. It also registers the battle scenes and loading-screen prefabs and puts the
 * team deathmatch button in place. Tests act through that button or through requests and commands
 * built from the container. Static state (CubeDataStore, the current servers, the signed-in user,
 * cached sessions) is reset on construction and on Dispose, so each Lobby must be disposed before
 * the next is built. The shared EngineHost collection keeps these tests from running in parallel.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// Matchmaking from the hub: the lobby's classes as the hub joins them, against the game servers'
// stand-in, which finds the battle and hosts it on its battle server.
[Collection("EngineHost")]
public class MatchmakingTests
{
    [Fact]
    public void TheTeamDeathmatchButtonQueuesAndTheFoundBattleIsJoinedAndItsMapLoaded()
    {
        using (Lobby lobby = new Lobby())
        {
            UICamera.Notify(lobby.teamDeathmatchButton, "OnClick", null);
            // A set MapName is not enough on its own; the wait also requires the scene of that
            // name to be active, so the asserts see a loaded map.
            lobby.FramesUntil(() => CubeDataStore.MapName != null && SceneManager.GetActiveScene().name == CubeDataStore.MapName);

            // The lobby's EnterBattle: the battle server on this machine, the mode, the player on a
            // team and a bot on the other.
            Assert.Equal("localhost", CubeDataStore.ServerAddress);
            Assert.Equal(GameModeType.TeamDeathmatch, CubeDataStore.GameMode.Value.type);
            // Amount is how this test tells the two players' sides apart: different values put
            // them on opposite teams.
            Assert.NotEqual(CubeDataStore.Players["pilot"].Amount, CubeDataStore.Players["Bot 2"].Amount);
            // An active client shows the battle server was actually connected to, not just chosen.
            Assert.True(NetworkClient.active);
        }
    }

    [Fact]
    public void ACustomGameThatIsStartedGoesToABattleOfItsMembers()
    {
        using (Lobby lobby = new Lobby())
        {
            // Requests come from the container's factory so they get the same services the hub's
            // screens use.
            IServiceRequestFactory requests = lobby.container.Build<IServiceRequestFactory>();
            bool created = false;
            // The answer only flips a flag; the session's result arrives over later frames, which
            // is why the next line waits for it.
            requests.Create<CreateCustomSessionRequest>().SetAnswer(new ServiceAnswer<Services.Web.Photon.SessionCreationResponseCode>(result => created = true)).Execute();
            lobby.FramesUntil(() => created);
            // The join must follow the session's creation, since the battle it asks for is made of
            // that session's members.
            lobby.container.Build<ICommandFactory>().Build<JoinBattleCommand>().Execute();
            lobby.FramesUntil(() => CubeDataStore.MapName != null && SceneManager.GetActiveScene().name == CubeDataStore.MapName);

            Assert.True(CubeDataStore.GameMode.Value.IsCustomGame);
            Assert.True(CubeDataStore.Players.ContainsKey("pilot"));
        }
    }

    [Fact]
    public void AQueueLeftBeforeTheBattleIsFoundGoesToNoBattle()
    {
        using (Lobby lobby = new Lobby())
        {
            // The first click enters the queue; waiting for IsReady confirms the lobby is queued
            // before the same button is clicked again to leave.
            UICamera.Notify(lobby.teamDeathmatchButton, "OnClick", null);
            lobby.FramesUntil(() => lobby.container.Build<PhotonLobby>().IsReady());
            UICamera.Notify(lobby.teamDeathmatchButton, "OnClick", null);
            // MapName still gets set, showing the server went on to pick a battle; the 20 extra
            // frames give any join a chance to start before the asserts check that none did.
            lobby.FramesUntil(() => CubeDataStore.MapName != null);
            lobby.Frames(20);

            Assert.NotEqual(CubeDataStore.MapName, SceneManager.GetActiveScene().name);
            Assert.False(NetworkClient.active);
            Assert.False(lobby.container.Build<PhotonLobby>().IsReady());
        }
    }

    // The lobby's part of the hub: its classes bound as the hub binds them, the countdown screen
    // registered, the team deathmatch button in the hub's scene, and the battles' scenes.
    sealed class Lobby : IDisposable, IUnityContextHierarchyChangedListener
    {
        /// <summary>
        /// Each Lobby has its own container, so singletons bound below are never shared between
        /// tests.
        /// </summary>
        public readonly IContainer container = new Container();
        public readonly GameObject teamDeathmatchButton = new GameObject("TeamDeathmatch");
        readonly GameObject character = new GameObject("Character");
        /// <summary>
        /// Field initialisers run before the constructor body, so these two capture the servers
        /// that were current before the constructor replaces them; Dispose puts them back.
        /// </summary>
        readonly PhotonServer previousServer = PhotonServer.Current;
        readonly NetworkServer previousBattle = NetworkServer.Current;

        /// <summary>
        /// Collects every Unity log line while the Lobby lives, so a timed-out FramesUntil reports
        /// what went wrong.
        /// </summary>
        string log = string.Empty;

        public Lobby()
        {
            // Subscribed first so messages raised during the setup below are in the log too.
            Application.logMessageReceived += OnLog;
            // Cleared so the FramesUntil conditions only see a map chosen during this Lobby.
            CubeDataStore.MapName = null;
            PhotonServer.Current = new GameServer.Server();
            NetworkServer.Current = new GameServer.Battle();
            // Signs in as "pilot", the name the tests later look up in CubeDataStore.Players.
            Authentication.User.Initialize("pilot", null, "session", false, null);
            // Runs before any binding so connections and singletons left by an earlier test are
            // gone first.
            CloseConnections();
            ((CustomGameSessionRequest)new RetrieveCustomGameSessionRequest()).ClearCache();
            // Each id goes through StringLookup.Lookup to a scene name, and each scene is
            // registered with an empty loader so the engine host can switch to whichever map the
            // battle picks.
            foreach (string map in new[] { 1458828058, 1458771827, 1458771807, 1458771640, 1458771621, 1458771587 }.Select(StringLookup.Lookup))
                EngineHost.RegisterScene(map, () => { });
            // The factory is given this Lobby, whose OnMonobehaviourAdded injects each behaviour
            // from the container.
            GameObjectFactory prefabs = new GameObjectFactory(this);
            GenericLoadingScreen loading = new GameObject("Loading").AddComponent<GenericLoadingScreen>();
            // The generic loading screen gets the label and background components it refers to
            // before it is registered as a prefab.
            loading.label = loading.gameObject.AddComponent<UILabel>();
            loading.background = loading.gameObject.AddComponent<UIWidget>();
            prefabs.RegisterPrefab(loading.gameObject, StringLookup.Lookup(1458754814), null);
            prefabs.RegisterPrefab(new GameObject("Loading"), StringLookup.Lookup(1458771517), null);
            // The map and mode labels are parented under the battle loading screen, so instances
            // made from the prefab carry them.
            MultiplayerLoadingScreen battleLoading = new GameObject("BattleLoading").AddComponent<MultiplayerLoadingScreen>();
            battleLoading.sceneNameLabel = new GameObject("Map").AddComponent<UILabel>();
            battleLoading.sceneNameLabel.transform.SetParent(battleLoading.transform, false);
            battleLoading.gameModeLabel = new GameObject("Mode").AddComponent<UILabel>();
            battleLoading.gameModeLabel.transform.SetParent(battleLoading.transform, false);
            prefabs.RegisterPrefab(battleLoading.gameObject, StringLookup.Lookup(1458771491), null);
            container.Bind<IGameObjectFactory>().AsInstance(prefabs);
            container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
            container.Bind<ScreenNavigator>().AsSingle<GuiScreenManager2>();
            container.Bind<GuiScreenService>().AsSingle<GuiScreenManager2>();
            container.BindSelf<HudVisibilityService>();
            container.Bind<IModeSwitcher>().AsSingle<CursorModeController>();
            container.Bind<WorldSwitchNotifier>().AsSingle<WorldSwitchController>();
            container.BindSelf<WorldSwitchController>();
            container.BindSelf<ElapsedTimer>();
            container.BindSelf<EnabledState>();
            container.BindSelf<LoadingScreenController>();
            container.BindSelf<PopupFadeController>();
            container.Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
            container.Bind<IServiceRequestFactory>().AsSingle<RelationsRequestFactory>();
            container.Bind<ChatPreferences>().AsSingle<GameServiceRequestFactory>();
            container.Bind<ServiceRelationRegistry>().AsSingle<ServiceRelations>();
            container.Bind<ChatServiceProvider>().AsInstance(new WrappedRequestFactory(new SocialEventListener(new DependencyBindings())));
            container.Bind<FactoryBase>().AsInstance(new BxyFactory(new LobbyEventListener(new GameEngineBindings())));
            container.BindSelf<GameModeController>();
            container.BindSelf<GarageMediator>();
            container.BindSelf<SignalEvents>();
            container.BindSelf<LobbyPresenter>();
            container.BindSelf<ItemCatalogService>();
            container.BindSelf<PhotonLobby>();
            container.BindSelf<BattleCountdownScreen>();
            container.Bind<NetworkCommandBinder>().AsSingle<NetworkClientStarter>();
            container.Bind<INetworkCommandDispatcher>().AsSingle<NetworkCommandDispatcher>();
            container.BindSelf<ConnectionIdRegistry>();
            container.Bind<NetworkSessionInfo>().AsSingle<ClanDataRequestStarter>();
            // The countdown screen is built from the container and handed to the navigator, so the
            // hub can switch to it once a battle is found.
            container.Build<ScreenNavigator>().RegisterScreens(new IHudState[] { container.Build<BattleCountdownScreen>() });
            character.AddComponent<CharacterMotorEx>();
            // The object stays inactive while components are added, so Unity runs their Awake and
            // OnEnable only after the lock objects are assigned.
            teamDeathmatchButton.SetActive(false);
            teamDeathmatchButton.AddComponent<UIButton>();
            // Inject fills the button's dependencies from the container before it is activated.
            Mothership.TeamDeathMatchButton button = container.Inject(teamDeathmatchButton.AddComponent<Mothership.TeamDeathMatchButton>());
            button.lockGameObject = new GameObject("Lock");
            button.lockGameObject.SetActive(false);
            button.unlockedGameObject = new GameObject("Unlocked");
            teamDeathmatchButton.SetActive(true);
            // One frame lets the newly active button run its Start before a test clicks it.
            EngineHost.RunFrame();
        }

        void OnLog(string text, string trace, LogType type)
        {
            // A stack trace is appended only for exceptions; other messages keep just type and
            // text.
            log += type + " " + text + "\n" + (type == LogType.Exception ? trace : string.Empty);
        }

        void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour behaviour)
        {
            // Behaviours that appear later in the hierarchy get their dependencies from this
            // Lobby's container.
            container.Inject(behaviour);
        }

        void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour behaviour)
        {
        }

        // The client's connections closed, as the login screen closes them, so that each test's
        // server sees its own.
        void CloseConnections()
        {
            SharedServices.ResetInstance();
            SharedState.ResetAll();
            GlobalEventBus.Shutdown();
            ChatSingleton.ResetAll();
            // Three frames run after the resets before the caller goes on.
            Frames(3);
        }

        /// <summary>
        /// Runs exactly count frames without waiting; a count of zero or less runs none.
        /// </summary>
        public void Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
                EngineHost.RunFrame();
        }

        // Frames run until the condition holds; the battle is found after the queue's wait.
        public void FramesUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 10)
            {
                EngineHost.RunFrame();
                Thread.Sleep(10);
            }
            Assert.True(condition(), log);
        }

        /// <summary>
        /// The order undoes the constructor: stop logging, shut down network clients, close
        /// connections, then restore the servers that were current before.
        /// </summary>
        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            NetworkClient.ShutdownAll();
            CloseConnections();
            PhotonServer.Current = previousServer;
            NetworkServer.Current = previousBattle;
            UnityEngine.Object.Destroy(teamDeathmatchButton);
            UnityEngine.Object.Destroy(character);
            // Destroy is deferred by Unity to the end of the frame, so one more frame removes the
            // button and character before the next test.
            EngineHost.RunFrame();
        }
    }
}
