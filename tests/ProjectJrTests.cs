/*
 * Tests small parts of the game outside a match: cube faces, character input, crate-screen
 * requests and states, the relay between a player and the local server, and the JSON readers. The
 * second class runs engine frames on a shared host, and its tests belong to the "EngineHost"
 * collection, so xunit does not run them in parallel. In that class, decal pooling, quit
 * subscribers, the network bridge and hitbox zone merging each run for one frame or none, and any
 * engine state they leave is reset afterwards.
 */
using System;
using PlayMaker;
using Xunit;

public class ProjectJrTests
{
    [Fact]
    public void ACubeTypesFacesDecideWhereItAttacksFromAndWhereCubesAttachToIt()
    {
        var cube = new PersistentCubeData();
        // Attack faces in the order up, down, left, right, back, front: this cube attacks upwards.
        cube.atks = new NotificationSettings(true, false, false, false, false, false);
        // Only the second face, down, is selectable.
        cube.selectableFaces = new CubeFaces(false, true, false, false, false, false);
        // Attach points are built from the faces just set, so this call follows both assignments.
        cube.InitAttachablePoints();

        Assert.True(cube.HasAttackFace(UnityEngine.Vector3.up));
        Assert.False(cube.HasAttackFace(UnityEngine.Vector3.down));
        // With no rotation, the selectable down face is the one that connects; up isn't
        // selectable.
        Assert.True(cube.HasConnectionPoint(UnityEngine.Quaternion.identity, UnityEngine.Vector3.down, UnityEngine.Vector3.zero));
        Assert.False(cube.HasConnectionPoint(UnityEngine.Quaternion.identity, UnityEngine.Vector3.up, UnityEngine.Vector3.zero));
        // Turned upside down, the face that pointed down points up.
        Assert.True(cube.HasConnectionPoint(UnityEngine.Quaternion.Euler(180f, 0f, 0f), UnityEngine.Vector3.up, UnityEngine.Vector3.zero));
    }

    [Fact]
    public void TheLocalPlayersCharacterInputBecomesTheInputItsMachineReads()
    {
        // A component needs a GameObject to live on; it is read back through its MachineInputData
        // type.
        MachineInputData machine = new UnityEngine.GameObject().AddComponent<MachineInputWrapper>();
        var input = new CharacterInputState();
        input.SetAxis(CharacterInputAxis.HORIZONTAL, -0.5f);
        input.SetAxis(CharacterInputAxis.JUMP, 1f);
        input.SetAxis(CharacterInputAxis.FIRE_1, 1f);
        input.SetAxis(CharacterInputAxis.STRAFE_RIGHT, 1f);

        ((CharacterInputSource)machine).HandleCharacterInput(input);

        Assert.Equal(-0.5f, machine.horizontalAxis);
        // A jump axis of 1 sets moving upward; no other axis sets moving down.
        Assert.True(machine.moveUpwards);
        Assert.False(machine.moveDown);
        Assert.Equal(1f, machine.fire1);
        // Only the right strafe axis was set, so the left stays false.
        Assert.True(machine.strafeRight);
        Assert.False(machine.strafeLeft);

        // The next frame's input replaces the last one's.
        ((CharacterInputSource)machine).HandleCharacterInput(new CharacterInputState());
        // A fresh state has every axis at 0, so the wrapper replaces its values rather than
        // merging them.
        Assert.False(machine.moveUpwards);
        Assert.Equal(0f, machine.fire1);
    }

    [Fact]
    public void ACrateScreenRequestHandsTheHandlersResultToTheNode()
    {
        // A node asks for the name of the second cube; the handler reads the index, assigns the
        // result and executes the request, which hands it to the node.
        string received = null;
        IPlayMakerDataRequest request = new GetCubeNameRequest(new GetCubeNameRequestInputParameters(1), result => received = result.CubeName);

        Assert.Equal(1, request.GetInputParameters<GetCubeNameRequestInputParameters>().CubeIndex);
        // The result is assigned before Execute, which passes it to the callback.
        request.AssignResults(new GetCubeNameRequestResult("cube " + 1));
        request.Execute();

        Assert.Equal("cube 1", received);
    }

    [Fact]
    public void AStateEnteredBecauseMoreCratesAreLeftReadsTheirNewCount()
    {
        // The same FsmInt is given to the node and the reader, so the count the node writes is the
        // one the reader sees.
        var remaining = new HutongGames.PlayMaker.FsmInt { Value = 3 };
        var node = new HasMoreCratesToUnlockNode { trueEvent = new HutongGames.PlayMaker.FsmEvent("more"), falseEvent = new HutongGames.PlayMaker.FsmEvent("none"), numCratesRemaining = remaining };
        var reader = new CountReader { count = remaining };
        var fsm = new HutongGames.PlayMaker.Fsm { Owner = new UnityEngine.GameObject("Crates"), StartState = "Ask" };
        fsm.Owner.AddComponent<PlaymakerStateMachineIntegration>();
        // Only "more" leads out of Ask; firing "none" would leave the machine in Ask.
        fsm.States.Add(new HutongGames.PlayMaker.FsmState("Ask") { Actions = new HutongGames.PlayMaker.FsmStateAction[] { node }, Transitions = new[] { new HutongGames.PlayMaker.FsmTransition { EventName = "more", ToState = "Open" } } });
        fsm.States.Add(new HutongGames.PlayMaker.FsmState("Open") { Actions = new HutongGames.PlayMaker.FsmStateAction[] { reader } });
        fsm.Start();

        // The crate screen answers that two crates are left.
        node.OnRequestResultReturned(new HasMoreCratesLeftRequestReturn(true, 2));

        Assert.Equal("Open", fsm.ActiveState.Name);
        // The reader saw 2 on entering Open, not the starting 3 or its own -1, so the node stores
        // the new count before it fires the event.
        Assert.Equal(2, reader.seen);
    }

    [Fact]
    public void ARequestThatGotNoResultOrOneOfAnotherTypeAnswersWithTheDefaults()
    {
        GetCrateTypeRequestResult crate = null;
        IPlayMakerDataRequest crateRequest = new GetCrateTypeRequest(result => crate = result);
        // A result of the wrong type leaves the crate request with a default result whose category
        // is Undefined.
        crateRequest.AssignResults(new GetCubeNameRequestResult("not a crate"));
        crateRequest.Execute();
        Assert.Equal(Loot.CrateCategory.Undefined, crate.Category);

        CheckInBuildModeRequestReturn mode = null;
        IPlayMakerDataRequest modeRequest = new CheckInBuildModeRequest(result => mode = result);
        Assert.Null(modeRequest.GetInputParameters());
        // No result was assigned, yet Execute still calls back with a default result.
        modeRequest.Execute();
        Assert.False(mode.isInBuildMode);
    }

    [Fact]
    public void APlayersInputReachesTheLocalServerWhoseAnswerReachesThePlayer()
    {
        var relay = new NetworkEventRelay { IdProvider = new ConnectionIdRegistry() };
        var server = new NetworkEventDispatcher { Client = relay };
        // The relay and the server point at each other: the relay delivers to the server, and the
        // server sends through the relay.
        relay.Deserializer = server;
        var atServer = new RecordingCommand();
        var atPlayer = new RecordingCommand();
        server.DispatchNetworkEvent<InputMessage>(RCNetwork.Events.NetworkEvent.OnPlayerInputChanged, atServer);
        relay.DispatchNetworkCommand<InputMessage>(RCNetwork.Events.NetworkEvent.TestConnection, atPlayer);
        // Once the server hears the input, it answers the player whose id the message carries.
        atServer.Then = message => server.DispatchIntEvent(RCNetwork.Events.NetworkEvent.TestConnection, ((InputMessage)message).PlayerId, (InputMessage)message);

        // Axis values 0.4 and -2 reach the server as 1 and -1.
        relay.DispatchCommandOne(RCNetwork.Events.NetworkEvent.OnPlayerInputChanged, new InputMessage(7, new PlayerInputData(0.4f, -2f, true, false, false, true)));

        var received = (InputMessage)atServer.Heard;
        Assert.Equal(7, received.PlayerId);
        // Only the signs of the axes travel.
        Assert.Equal(1f, received.Input.asbv);
        Assert.Equal(-1f, received.Input.asbw);
        Assert.True(received.Input.asbx);
        Assert.False(received.Input.asby);
        Assert.True(received.Input.asca);
        // The server's answer reached the player's side, carrying the same id 7.
        Assert.Equal(7, ((InputMessage)atPlayer.Heard).PlayerId);
    }

    // A state's action that reads the count when its state is entered.
    private sealed class CountReader : HutongGames.PlayMaker.FsmStateAction
    {
        public HutongGames.PlayMaker.FsmInt count;
        /// <summary>
        /// -1 differs from both 3 and 2, so a reader that was never entered shows up.
        /// </summary>
        public int seen = -1;

        public override void OnEnter()
        {
            seen = count.Value;
        }
    }

    private sealed class RecordingCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency
    {
        public object Heard;
        /// <summary>
        /// A no-op by default; a test sets it to act once the message has been heard.
        /// </summary>
        public Action<object> Then = delegate { };

        /// <summary>
        /// The dispatcher injects the message and then executes the returned command, so Inject
        /// returns this.
        /// </summary>
        public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
        {
            Heard = dependency;
            return this;
        }

        public void Execute()
        {
            Then(Heard);
        }
    }

    [Fact]
    public void SavedChunksAreReadBackFromTheirJsonText()
    {
        var chunks = new JsonByteArrayList("[[1, 2, 255], [], [0]]").GetChunks();

        Assert.Equal(3, chunks.Count);
        Assert.Equal(new byte[] { 1, 2, 255 }, chunks[0]);
        Assert.Empty(chunks[1]);
        Assert.Equal(new byte[] { 0 }, chunks[2]);
        // 256 doesn't fit in a byte; the exception comes from the constructor, so the text is
        // parsed there, before GetChunks is called.
        Assert.Throws<OverflowException>(() => new JsonByteArrayList("[[256]]"));
    }

    [Fact]
    public void JsonReadsObjectsArraysAndNumbersAndGivesNullForText()
    {
        var table = (System.Collections.Generic.Dictionary<string, object>)RoboCraft.MiniJSON.Json.Deserialize(
            RoboCraft.MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "count", 3 }, { "ratio", 0.5f }, { "names", new[] { "a", null } }, { "on", true } }));

        // Whole numbers are read back as long, and 0.5f as the double 0.5.
        Assert.Equal(3L, table["count"]);
        Assert.Equal(0.5, table["ratio"]);
        // A JSON array is read back as a List<object>, with its null kept.
        Assert.Equal(new object[] { "a", null }, (System.Collections.Generic.List<object>)table["names"]);
        Assert.Equal(true, table["on"]);
        Assert.Null(RoboCraft.MiniJSON.Json.Deserialize("not json"));
    }
}

/// <summary>
/// Tests in this collection drive the shared engine host, so xunit runs them one at a time.
/// </summary>
[Collection("EngineHost")]
public class ProjectJrEngineTests
{
    [Fact]
    public void ADecalWhoseTimeIsUpGoesBackHiddenToItsPoolAndIsHandedOutBeforeANewOne()
    {
        var pool = new CrackDecalPool2();
        int made = 0;
        Func<Simulation.CrackDecalProjectorAutoRecycleBehaviour> make = () =>
        {
            made++;
            var decal = new UnityEngine.GameObject("crack").AddComponent<Simulation.CrackDecalProjectorAutoRecycleBehaviour>();
            decal.Pool = pool;
            return decal;
        };
        var first = pool.Use("crack", make);
        // A duration of 0 makes the decal's time run out within the first frame.
        first.SetBaseDuration(0f);

        UnityEngine.EngineHost.RunFrame();

        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, pool.Use("crack", make));
        // A different key doesn't reuse the hidden decal, so a second one is made: 2 in all.
        Assert.NotSame(first, pool.Use("other crack", make));
        Assert.Equal(2, made);
        // The decal is destroyed so it doesn't remain on the shared host for later tests.
        UnityEngine.Object.Destroy(first.gameObject);
    }

    [Fact]
    public void QuittingTellsTheQuitNotifiersSubscribersUntilTheyUnsubscribe()
    {
        var notifier = new QuitNotifier();
        int calls = 0;
        Action onQuit = () => calls++;
        notifier.Subscribe(onQuit);

        UnityEngine.Application.Quit();
        notifier.Unsubscribe(onQuit);
        UnityEngine.Application.Quit();
        // The flag is reset so later tests on the host don't find a quit requested.
        UnityEngine.EngineHost.QuitRequested = false;

        Assert.Equal(1, calls);
    }
    [Fact]
    public void TheBridgeTellsTheConnectionHandlerWhenTheClientReachesTheGameServer()
    {
        var dispatcher = new Svelto.Command.Dispatcher.EventDispatcher();
        var heard = new System.Collections.Generic.List<RCNetwork.Events.NetworkEvent>();
        dispatcher.Add(RCNetwork.Events.NetworkEvent.OnConnectedToServer, new HeardCommand(heard, RCNetwork.Events.NetworkEvent.OnConnectedToServer));
        dispatcher.Add(RCNetwork.Events.NetworkEvent.OnFailedToConnectToServer, new HeardCommand(heard, RCNetwork.Events.NetworkEvent.OnFailedToConnectToServer));
        var client = new UnityEngine.Networking.NetworkClient();
        var handler = new NetworkConnectionHandler(dispatcher);
        handler.SetServerEndpoint("localhost", 9000);
        // Creating the bridge links the client to the handler; the bridge itself isn't kept.
        new NetworkBridge(client, handler);

        client.Connect("localhost", 9000);
        // Connecting doesn't raise any event; the outcome is handled during the next engine frame.
        Assert.Empty(heard);
        UnityEngine.EngineHost.RunFrame();
        client.Shutdown();

        // Only the connected event was heard, and the failure event never was.
        Assert.Equal(new[] { RCNetwork.Events.NetworkEvent.OnConnectedToServer }, heard);
    }

    [Fact]
    public void TheHitboxZonesThatSitClosestMergeFirstIntoOneSegment()
    {
        ZoneBounds a = HitboxZone(new UnityEngine.Vector3(0f, 0f, 0f));
        ZoneBounds b = HitboxZone(new UnityEngine.Vector3(1f, 0f, 0f));
        ZoneBounds c = HitboxZone(new UnityEngine.Vector3(10f, 0f, 0f));
        var area = new CollisionArea();
        area.bounds = a.Bounds();
        area.bounds.Encapsulate(b.Bounds());
        area.bounds.Encapsulate(c.Bounds());
        var far = new RoadLink(b, c, area);
        // The zones are unit cubes at x 0, 1 and 10, so near spans a gap of 1 and far one of 9.
        var near = new RoadLink(a, b, area);
        a.AddEntry(near);
        b.AddEntry(near);
        b.AddEntry(far);
        c.AddEntry(far);
        var pending = new LeftLeaningKeyedRedBlackTree<RoadLink>();
        pending.Add(far);
        pending.Add(near);

        // The near link comes first off the tree.
        RoadLink first = pending.MinimumKey;
        pending.Remove(first);
        // The segment merges near's two zones; its callbacks keep the pending tree in step, and
        // each removal asserts that the link was there.
        var segment = new RoadSegment(first, link => pending.Add(link), link => Assert.True(pending.Remove(link)));

        Assert.Same(near, first);
        Assert.Equal(2f, segment.GetWeight());
        // The union of unit boxes centred at 0 and 1 spans -0.5 to 1.5 on x: centre 0.5, size 2.
        Assert.Equal(new UnityEngine.Vector3(0.5f, 0f, 0f), segment.GetArea().center);
        Assert.Equal(new UnityEngine.Vector3(2f, 1f, 1f), segment.GetArea().size);
        Assert.Same(segment, a.Owner());
        // The far link now starts at the segment instead of zone b.
        Assert.Same(segment, far.GetStartNode());
        Assert.Equal(new[] { far }, segment.GetEdges());
        // far is still pending and is now the smallest key.
        Assert.Same(far, pending.MinimumKey);
    }

    private static ZoneBounds HitboxZone(UnityEngine.Vector3 centre)
    {
        var part = new ShipBoundsData();
        // A unit box around the given centre is the zone's only part.
        part.botBoundaries = new UnityEngine.Bounds(centre, UnityEngine.Vector3.one);
        return new ZoneBounds(new[] { part });
    }

    private sealed class HeardCommand : Svelto.Command.Dispatcher.IDispatchableCommand
    {
        private readonly System.Collections.Generic.List<RCNetwork.Events.NetworkEvent> heard;
        private readonly RCNetwork.Events.NetworkEvent networkEvent;

        public HeardCommand(System.Collections.Generic.List<RCNetwork.Events.NetworkEvent> heard, RCNetwork.Events.NetworkEvent networkEvent)
        {
            this.heard = heard;
            this.networkEvent = networkEvent;
        }

        public void Execute()
        {
            // The event this command was registered for is recorded, so the list shows which
            // events fired and in what order.
            heard.Add(networkEvent);
        }
    }
}
