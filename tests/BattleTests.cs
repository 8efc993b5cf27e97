using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("EngineHost")]
public class BattleTests
{
    [Fact]
    public void ATestDriveSpawnsTheLocalRobotAtATestModeSpawnPoint()
    {
        // What the hub hands over: the signed-in user, what its start-up loaded (the cube list,
        // the cosmetic limits, the palette, the weapon stats), the garage's selected robot, the
        // robot's cubes in the player list, and the test mode as the mode to load.
        Authentication.User.Initialize("pilot", null, "session", false, null);
        GlobalState.CubeHandlers = CubeTypeParser.ParseCubeTypes(GameServer.Catalog.CubeList());
        // The connections of earlier sessions are closed, and what they cached forgotten.
        foreach (ChatService2 connection in new[] { (ChatService2)GlobalEventBus.Instance().Registry(), (ChatService2)SharedServices.GetInstance().GetService() })
            connection.Reset();
        EngineHost.RunFrame();
        ((ConfigRequest)new ItemCatalogRequest()).Complete();
        new FetchOperationTask().HandleResponse(new OperationResponse { OperationCode = 72, Parameters = new Dictionary<byte, object> { { 196, new Hashtable { { "#1458751116", 100 }, { "#1458751201", 100 } } } } });
        GlobalState.Profile = new ColorTable(GameServer.Catalog.Palette());
        GlobalState.WeaponStats = new Dictionary<int, WeaponStatsData> { { ItemKeys.ToItemKey(ItemCategory.CloakModule, ItemSize.Medium), (WeaponStatsData)RuntimeHelpers.GetUninitializedObject(typeof(WeaponStatsData)) } };
        GlobalState.ItemIds = new uint[] { 0u };
        byte[] robot = GameServer.Catalog.StartingRobot(1u).Cubes;
        GlobalState.EntityById[0u] = new ControlSettingsHolder { name = "Robot", model = new MachineModel(robot), controlSettings = new ControlSettings() };
        CubeDataStore.Players = new ReadOnlyDictionary<string, PlayerRecord>(new Dictionary<string, PlayerRecord>
        {
            { "pilot", new PlayerRecord("pilot", "pilot", robot, 0u, false, null, 0, 1, new FlagCountMessage(false, 0), null, false, 0d, 0d, new int[0]) },
        });
        object world = typeof(WorldSwitchController).GetField("properties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        world.GetType().GetField("gameMode").SetValue(world, GameModeType.TestMode);
        world.GetType().GetField("isTestRun").SetValue(world, true);
        PhotonServer previous = PhotonServer.Current;
        PhotonServer.Current = new GameServer.Server();
        try
        {
            Program.RegisterScenes();
            SceneManager.LoadScene(StringLookup.Lookup(1458756976));
            for (int frame = 0; frame < 100; frame++)
                EngineHost.RunFrame();

            // The local player's robot stands with its centre of mass at one of the test mode's spawn points.
            GameObject body = GameObject.FindWithTag(StringLookup.Lookup(1458752397));
            Assert.NotNull(body);
            Transform points = GameObject.Find(SpawnPoints.SpawnPointsType.TestModeEnemy.ToString()).transform;
            Assert.Contains(points.GetComponentsInChildren<SpawningPoint>(), point => Vector3.Distance(Vector3.Scale(point.transform.position - body.GetComponent<Rigidbody>().worldCenterOfMass, new Vector3(1f, 0f, 1f)), Vector3.zero) < 1f);
        }
        finally
        {
            GlobalState.CubeHandlers = null;
            GlobalState.Profile = null;
            GlobalState.WeaponStats = null;
            GlobalState.ItemIds = null;
            GlobalState.EntityById.Clear();
            new FetchOperationTask().ClearCachedResponse();
            PhotonServer.Current = previous;
            world.GetType().GetField("isTestRun").SetValue(world, false);
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>())
                if (root.transform.parent == null)
                    UnityEngine.Object.Destroy(root);
            EngineHost.RunFrame();
        }
    }

    [Fact]
    public void TheBattleServerChecksTheGameSpawnsTheLoadedPlayerAndEndsTheGameWhenATeamIsGone()
    {
        // What the lobby handed over: the battle server's address, the map and the mode; the
        // match that it hosted there, with a player of each team.
        Authentication.User.Initialize("pilot", null, "session", false, null);
        CubeDataStore.ServerAddress = "localhost";
        CubeDataStore.ServerPort = 9000;
        CubeDataStore.MapName = StringLookup.Lookup(1458828058);
        CubeDataStore.GameMode = new GameModeKey(GameModeType.TeamDeathmatch, false, false, false);
        CubeDataStore.SessionStartTime = DateTime.UtcNow;
        Container container = new Container();
        container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
        container.Bind<INetworkCommandDispatcher>().AsSingle<NetworkCommandDispatcher>();
        container.BindSelf<ConnectionIdRegistry>();
        container.Bind<ServiceRelationRegistry>().AsSingle<ServiceRelations>();
        container.Bind<NetworkSessionInfo>().AsSingle<ClanDataRequestStarter>();
        container.Bind<ChatServiceProvider>().AsInstance(new WrappedRequestFactory(new SocialEventListener(new DependencyBindings())));
        container.BindSelf<PhotonLobby>();
        GameServer.Battle battle = new GameServer.Battle();
        battle.Host(container.Build<NetworkSessionInfo>().GetChecksum(), new Dictionary<string, int> { { "pilot", 0 }, { "rival", 1 } });
        NetworkServer previous = NetworkServer.Current;
        NetworkServer.Current = battle;
        Heard heard = new Heard();
        INetworkCommandDispatcher pilot = container.Build<INetworkCommandDispatcher>();
        pilot.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.GameGuidValidated, heard);
        pilot.DispatchNetworkCommand<PositionSyncData>(NetworkEvent.FreeSpawnPoint, heard);
        pilot.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.GameWon, heard);
        NetworkClient rival = new NetworkClient();
        NetworkCommandDispatcher rivalsDispatcher = new NetworkCommandDispatcher { Serializer = new ConnectionIdRegistry() };
        new NetworkSession(rival, rivalsDispatcher);
        try
        {
            // The hub connects, the server asks for the game's GUID, the client sends it with the
            // player's name; once loaded, the player gets a free spawn point of its team.
            container.Inject(new NetworkClientStarter()).OnNetworkConnect("localhost", 9000, new NetworkConfig(null));
            rival.Connect("localhost", 9000);
            Frames(3);
            rivalsDispatcher.DispatchCommandOne(NetworkEvent.RegisterPlayerName, new StringMessage("rival"));
            container.Build<ICommandFactory>().Build<LoadingCompleteCommand>().Execute();
            Frames(2);
            Assert.Equal(1, ((ByteValueSerializer)heard.messages[0]).value);
            GameServer.Battle.SpawnPoint(0, 0, out float x, out float y, out float z);
            Assert.True(Vector3.Distance(new Vector3(x, y, z), ((PositionSyncData)heard.messages[1]).Position) < 0.1f);

            // The rival leaves: no one is left of the other team, and the pilot has won.
            rival.Disconnect();
            Frames(2);
            Assert.IsType<ByteValueSerializer>(heard.messages[2]);
            Assert.Equal(3, heard.messages.Count);
        }
        finally
        {
            NetworkServer.Current = previous;
            NetworkClient.ShutdownAll();
        }
    }

    [Fact]
    public void PracticeFromThePlayScreensShortcutWaitsForTheBotsThatTheServerAnswersBeforeItsMatchLoads()
    {
        string output = Play("click Play\nkey P\nwait 600\npos " + StringLookup.Lookup(1458752397) + "\n");

        // The match loads the machines of the players that the single-player request answered,
        // the bots among them, whose machines' entities are built and run, and the local robot
        // stands in it.
        Assert.Contains(StringLookup.Lookup(1458765383) + "Bot 1\n", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains(" at (", output.Substring(output.LastIndexOf("Bot 1", StringComparison.Ordinal)));
    }

    [Fact]
    public void ThePracticesBotsTakeTheRobotOnMechLegsThatThePlayerBuiltAndAreBuiltWithoutError()
    {
        // The starting robot's wheels removed (the cube manipulator's negative pole, J) and a mech leg
        // placed on each corner block (its positive pole, K), saved; the practice's bots take it.
        string output = Play(OnFourCorners("Cube1b") + "click MenuButton\nclick Mothership/GUI/PauseMenu/BuildMode/Quit\nwait 600\nclick Play\nkey P\nwait 600\nscreen\n");

        string bot = output.Substring(output.LastIndexOf("\n  Bot 1\n", StringComparison.Ordinal));
        Assert.Equal(4, bot.Substring(0, bot.IndexOf("CenterOfMass", StringComparison.Ordinal)).Split("\n    27\n").Length - 1);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnEmpFromItsSlotsKeyStunsAPracticeBotInItsRadiusWhoseHoversStopTillItsStunIsOver()
    {
        // The starting robot's wheels removed, a hover blade on each corner block and the EMP on
        // the top's middle, in the second slot, saved; the practice's bots, the other team, take it.
        string build = "bind #1458745269 Alpha2\n" + OnFourCorners("Cube7") + "click BuildInventoryButton\nclick Cube16\nwait 10\npoint 613 430\nwait 5\nkey K\nwait 30\nclick Weapon1\nclick WeaponOrderDone\nwait 10\n";
        // Once a bot's place is known, the camera aimed at it from 20 behind, the EMP's key, and
        // the bot's place every 10 frames (its locator's countdown 2 seconds, its stun 3).
        string watch = "key Alpha2\n";
        for (int i = 0; i < 60; i++)
            watch += "wait 10\npos CenterOfMass[1]\n";
        string output = Play(build + "click MenuButton\nclick Mothership/GUI/PauseMenu/BuildMode/Quit\nwait 600\nclick Play\nkey P\nwait 600\npos CenterOfMass[1]\n", line =>
        {
            if (!line.StartsWith("CenterOfMass at (", StringComparison.Ordinal))
                return line.StartsWith("> ", StringComparison.Ordinal) ? "" : null;
            string[] at = line.Substring(17).TrimEnd(')').Split(", ");
            float z = float.Parse(at[2], System.Globalization.CultureInfo.InvariantCulture);
            return "camera " + at[0] + " 3 " + (z - 20f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + string.Join(" ", at) + "\n" + watch;
        });

        // The bot hovers, sinks to the ground while it is stunned, and hovers again once its stun
        // is over.
        List<float> heights = new List<float>();
        foreach (string line in output.Split('\n'))
            if (line.StartsWith("CenterOfMass at (", StringComparison.Ordinal))
                heights.Add(float.Parse(line.Substring(17).Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(61, heights.Count);
        int sunk = heights.FindIndex(height => height < heights[0] - 0.1f);
        Assert.InRange(sunk, 2, 50);
        Assert.InRange(heights[heights.Count - 1], heights[0] - 0.05f, heights[0] + 0.05f);
    }

    [Fact]
    public void ACustomGameInvitationFromAnotherPlayerIsAcceptedFromItsDialogAndTheStartedGameHoldsBoth()
    {
        // bob, a second player at the servers' stand-in, makes a custom game and invites the
        // player, who accepts from the custom game panel's dialog and starts the game.
        string output = Play("as bob#1458707497 ws 143\nas bob#1458707497 ws 147 171 pilot\nwait 60\nscreen\n" +
            "click Mothership/GUI/CustomGameParty/Invitation/Accept\nwait 100\nclick Play\nwait 100\nclick StartCustomGame\nwait 1500\n");

        Assert.Contains("Inviter: \"bob#1458707497\"", output);
        Assert.Contains(StringLookup.Lookup(1458765383) + "bob#1458707497\n", output);
        Assert.Contains(StringLookup.Lookup(1458765383) + "pilot\n", output);
    }

    [Fact]
    public void AnEmptySlotOfTheCustomGameListsTheOnlineClanMatesAndItsRowInvitesOneThroughTheServer()
    {
        // bob, at the servers' stand-in, makes an open clan, which the player finds and joins; the
        // player's custom game's empty slot opens the invite window, whose row invites him.
        string output = Play("as bob#1458707497 social 31 31 bobsclan#1458707497 32 x 34 0\nas bob#1458707497 ws\n" +
            "click #SocialGUI_ClanSectionTitle.SMALL\nwait 60\nclick Tab1\nwait 60\ntype #1458713479 bobsclan\nclick #1458713499\nwait 100\n" +
            "click Clan(Clone)[1]/Open\nwait 100\nclick JoinClan\nwait 100\nclick Play\nwait 60\nclick CustomGames\nwait 200\n" +
            "click Mothership/GUI/CustomGameParty/Teams/TeamA/Icons/s1\nwait 100\nscreen\nclick #1458715814[1]/inviteButton\nwait 100\nas bob#1458707497 ws\n");

        Assert.Contains("\n          Invite\n            Players\n              #1458715814\n                inviteButton\n                Name: \"bob#1458707497\"\n", output);
        Assert.Contains("> bob#1458707497 hears 9 189={#1458806156=0 #1458803455=False #1458806269=pilot ", output);
    }

    [Fact]
    public void AnEmptyRobotThatTheStartupCheckRefusesShowsTheInfoDialogWhoseOkGoesBackToTheGarageAndNoBattleStarts()
    {
        string output = Play("click DismantleButton\nclick SellButton\nwait 60\n" +
            "click Play\nkey P\nwait 100\nscreen\nclick Mothership/GUI/InfoDialog/Window/OkButton\nwait 30\nscreen\n");

        string[] screens = output.Split("\nMothership\n");
        Assert.Contains("\n    InfoDialog\n      Window\n        OkButton\n", screens[1]);
        Assert.DoesNotContain("\n    Garage\n", screens[1]);
        Assert.Contains("\n    InfoDialog\n    ", screens[2]);
        Assert.Contains("\n    Garage\n", screens[2]);
        Assert.DoesNotContain(StringLookup.Lookup(1458765383), output);
    }

    // In build mode, the starting robot's wheels removed (the cube manipulator's negative pole, J)
    // and the inventory's cube given placed on each corner block (its positive pole, K).
    static string OnFourCorners(string cube)
    {
        string build = "bind #1458754131 K\nbind #1458754131 J -\nclick EditButton\nwait 300\n";
        foreach (string wheel in new[] { "719 431", "508 431", "729 280", "492 280" })
            build += "point " + wheel + "\nwait 5\nkey J\nwait 10\n";
        build += "click BuildInventoryButton\nclick " + cube + "\nwait 10\n";
        foreach (string corner in new[] { "666 430", "561 430", "670 280", "551 280" })
            build += "point " + corner + "\nwait 5\nkey K\nwait 30\n";
        return build;
    }

    // The start run with the actions given after a new account's sign-in and the practice
    // shortcut's key (P) bound on the controls screen; what it printed, its errors last.
    internal static string Play(string actions, Func<string, string> answer = null)
    {
        string data = Path.Combine(Path.GetTempPath(), "BattleTests" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" --server 127.0.0.25")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        start.Environment["GAME_DATA_PATH"] = data;
        try
        {
            using (Process player = Process.Start(start))
            {
                player.StandardInput.Write("wait 30\ntype Username pilot\ntype Password secret1\nclick LoginButton\nwait 300\nclick SkipEmail\nwait 600\n" +
                    "click SettingsScreenButton\nclick Mothership/GUI/Settings/Controls\nclick Mothership/GUI/Controls/Rows/Assign0.66\nkey P\nclick Mothership/GUI/Controls/Confirm\nwait 5\n" + actions);
                System.Threading.Tasks.Task<string> errors = player.StandardError.ReadToEndAsync();
                // The answer to the first line printed that it answers, given as the actions' rest.
                string output = "";
                for (string line, more; answer != null && (line = player.StandardOutput.ReadLine()) != null; output += line + "\n")
                    if ((more = answer(line)) != null)
                    {
                        player.StandardInput.Write(more);
                        answer = null;
                    }
                player.StandardInput.Close();
                output += player.StandardOutput.ReadToEnd();
                player.WaitForExit();
                return output + errors.Result;
            }
        }
        finally
        {
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }
    }

    static void Frames(int count)
    {
        for (int frame = 0; frame < count; frame++)
            EngineHost.RunFrame();
    }

    sealed class Heard : IDispatchableCommandWithDependency
    {
        public readonly List<MessageBase> messages = new List<MessageBase>();
        MessageBase message;

        public IDispatchableCommand Inject(object dependency)
        {
            message = (MessageBase)dependency;
            return this;
        }

        public void Execute()
        {
            messages.Add(message);
        }
    }
}
