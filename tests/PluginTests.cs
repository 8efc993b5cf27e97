/*
 * Each test wires one game class to a plug-in as the game does: a reward dialog clicked through
 * NGUI, a login field fed key events, a Photon peer sending a custom type, and a PlayMaker state
 * machine running a game action. Child builds components under a parent. Listener records what the
 * peer reports, and EchoServer keeps each request and answers with its parameters.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using HutongGames.PlayMaker;
using Login;
using PlayMaker;
using Services;
using UnityEngine;
using Xunit;

// The game's own code joined to the plug-ins' stand-ins as the game joins them.
[Collection("EngineHost")]
public class PluginTests
{
    [Fact]
    public void AClickOnTheRewardDialogsButtonRunsTheGamesCallbackAndHidesIt()
    {
        GameObject root = new GameObject("reward");
        EmailRewardDialog dialog = root.AddComponent<EmailRewardDialog>();
        // The dialog's labels, panel and button are children made by Child, so hiding the root
        // hides them all.
        dialog.Reward1Day = Child<UILabel>(root, "1 day");
        dialog.Reward3Day = Child<UILabel>(root, "3 days");
        dialog.Panel = Child<UIPanel>(root, "panel");
        dialog.Submit = Child<UIButton>(root, "submit");
        int okays = 0;

        dialog.Show(UserFlags.friend_reward_ro3, () => okays++);
        // Notify sends the click as NGUI's camera would, which runs the button's onClick list.
        UICamera.Notify(dialog.Submit.gameObject, "OnClick", null);

        Assert.Equal(1, okays);
        Assert.False(root.activeSelf);
        // The ro3 flag passed to Show is what enables the three-day reward label.
        Assert.True(dialog.Reward3Day.enabled);
        // Hide emptied the button's list, so a later Show doesn't run an old callback twice.
        Assert.Empty(dialog.Submit.onClick);
    }

    [Fact]
    public void ALoginFieldKeepsOnlyTheCharactersItsValidatorAllows()
    {
        LoginInput input = new GameObject("username").AddComponent<LoginInput>();
        // One frame runs before typing so the field's own setup is done.
        EngineHost.RunFrame();
        // Of "ab c!_9", the space and "!" are dropped by the validator, leaving "abc_9".
        foreach (char c in "ab c!_9")
            input.ProcessEvent(new UnityEngine.Event { character = c });

        Assert.Equal("abc_9", input.value);
    }

    [Fact]
    public void ACustomTypeGoesThroughItsProtobufMethodsOnTheWayToTheServerAndBack()
    {
        // The type must be registered with its code and protobuf methods before any peer sends an
        // ImageData.
        PhotonPeer.RegisterType(typeof(ImageData), 7, ProtobufSerialization.Serialize, ProtobufSerialization.Deserialize<ImageData>);
        Listener listener = new Listener();
        PhotonPeer peer = new PhotonPeer(listener, ConnectionProtocol.Tcp);
        PhotonServer previous = PhotonServer.Current;
        EchoServer server = new EchoServer();
        PhotonServer.Current = server;
        try
        {
            ImageData sent = new ImageData(new byte[] { 1, 2, 3 }, ImageFormats.Png);
            // Before Connect, OpCustom refuses to send and returns false.
            Assert.False(peer.OpCustom(5, new Dictionary<byte, object> { { 1, sent } }, true));
            Assert.True(peer.Connect("localhost:4530", "Lobby"));
            // Service drives the connection; the later call delivers the request and takes in the
            // server's response.
            peer.Service();
            Assert.True(peer.OpCustom(5, new Dictionary<byte, object> { { 1, sent } }, true));
            peer.Service();

            ImageData onServer = (ImageData)server.received.Parameters[1];
            ImageData back = (ImageData)listener.responses[0].Parameters[1];
            // Distinct objects at each hop show the value was serialized and rebuilt both ways
            // rather than passed along by reference.
            Assert.NotSame(sent, onServer);
            Assert.NotSame(onServer, back);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.ImageBytes);
            Assert.Equal(ImageFormats.Png, back.Format);
            // Only the Connect status was reported; sending raised no other status change.
            Assert.Equal(new[] { StatusCode.Connect }, listener.statuses);
        }
        finally
        {
            // Restored in finally so a failed assert does not leave the echo server current for
            // later tests.
            PhotonServer.Current = previous;
        }
    }

    [Fact]
    public void AStateMachineRunsTheGamesActionAndMovesOnWhenItFinishes()
    {
        PlayMakerFSM fsm = new GameObject("quality").AddComponent<PlayMakerFSM>();
        // The value starts at -1, which is no quality level, so the first assert shows the action
        // wrote the setting.
        GetGameQualitySettings action = new GetGameQualitySettings { qualitySetting = new FsmInt { Value = -1 } };
        // The action finishing raises the FINISHED event, and this transition takes the machine
        // from Read to Done.
        fsm.Fsm.States.Add(new FsmState("Read")
        {
            Actions = new FsmStateAction[] { action },
            Transitions = new[] { new FsmTransition { EventName = FsmEvent.FinishedName, ToState = "Done" } }
        });
        fsm.Fsm.States.Add(new FsmState("Done"));
        fsm.Fsm.StartState = "Read";

        // One frame starts the machine, runs the action and follows the transition.
        EngineHost.RunFrame();

        Assert.Equal(QualitySettings.GetQualityLevel(), action.qualitySetting.Value);
        Assert.Equal("Done", fsm.Fsm.ActiveState.Name);
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    sealed class Listener : IPhotonPeerListener
    {
        public readonly List<OperationResponse> responses = new List<OperationResponse>();
        public readonly List<StatusCode> statuses = new List<StatusCode>();

        public void DebugReturn(DebugLevel level, string message) { }
        public void OnOperationResponse(OperationResponse operationResponse) { responses.Add(operationResponse); }
        public void OnStatusChanged(StatusCode statusCode) { statuses.Add(statusCode); }
        public void OnEvent(EventData eventData) { }
    }

    sealed class EchoServer : PhotonServer
    {
        public OperationRequest received;

        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            received = request;
            // The reply echoes the request's code and the same parameter dictionary, so the peer
            // has to serialize the ImageData again to send it back.
            return new OperationResponse { OperationCode = request.OperationCode, Parameters = request.Parameters };
        }
    }
}
