/*
 * Runs the client's login and social code against an in-process GameServer.Server set as
 * PhotonServer.Current, pumping EngineHost frames until the expected state appears. Each test
 * first closes every client connection and shared singleton, so its own server sees fresh
 * connections. In finally it closes them again and puts the previous server back. Other players
 * are simulated by extra PhotonPeers that sign in and send operations to the same server, and
 * their effect on the client is read from caches such as SessionCache. RunUntil caps each wait at
 * 100 frames and fails the test if the condition never holds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class GameServerTests
{
    [Fact]
    public void ANewPlayerSignsInOnTheLoginScreenAndReadsTheAccountThatTheServerMadeForIt()
    {
        // Kept so finally can restore it. CloseConnections runs before the swap so the new server
        // starts with no client connection.
        PhotonServer previous = PhotonServer.Current;
        CloseConnections();
        PhotonServer.Current = new GameServer.Server();
        var root = new GameObject("UIRoot");
        root.SetActive(false);
        try
        {
            var login = root.AddComponent<Login.Login>();
            login.username = New<UIInput>("Username", root);
            login.password = New<UIInput>("Password", root);
            login.loadingScreen = New<GenericLoadingScreen>("LoadingScreen", root);
            login.loadingScreen.label = New<UILabel>("Message", login.loadingScreen.gameObject);
            login.errorDialog = New<GenericErrorDialogue>("ErrorDialog", root);
            // The request factory field is private, so it is set through reflection.
            typeof(Login.Login).GetField("_loginWebservicesRequestFactory", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(login, new Login.LoginWebservicesRequestFactory());
            var capture = New<Login.EmailCapture>("EmailCapture", root);
            capture.ValidateEmailDialog = New<Login.EmailReminderDialog>("EmailReminderDialog", capture.gameObject);
            capture.ValidateEmailDialog.Panel = capture.ValidateEmailDialog.gameObject.AddComponent<UIPanel>();
            capture.ValidateEmailDialog.Submit = New<UIButton>("Submit", capture.ValidateEmailDialog.gameObject);
            capture.ValidateEmailDialog.Skip = New<UIButton>("Skip", capture.ValidateEmailDialog.gameObject);
            capture.ValidateEmailDialog.Cancel = New<UIButton>("Cancel", capture.ValidateEmailDialog.gameObject);
            login.EmailCapture = capture;
            login.username.value = "newcomer";
            login.password.value = "secret";

            // Starts the login as newcomer; the reads below expect the new account's starting
            // values.
            login.OnClickLoginButton();
            // An account with an e-mail address not yet validated: after the version check, the
            // maintenance check and the user's standing, the login waits on the reminder.
            Authentication.User.Instance().Flags.Add("email");
            // Waits up to 100 frames for the reminder dialog to show.
            RunUntil(() => capture.ValidateEmailDialog.gameObject.activeSelf);

            // -1 marks that no answer has come yet; the wait below counts any value from 0 up as
            // arrived.
            long wallet = -1;
            var walletRequest = new GetLastTimestampTask();
            walletRequest.Inject(true);
            walletRequest.SetAnswer(new ServiceAnswer<long>(value => wallet = value)).Execute();
            ReadOnlyDictionary<CubeTypeID, uint>? unused = null;
            // The cached cube counts and friends are cleared first, so the answers have to come
            // from these requests.
            GlobalState.cubeCounts = null;
            new CubeTypeCountsRequest().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, uint>>(value => unused = value)).Execute();
            FriendListHolder friends = null;
            SessionCache.friends = null;
            new GetFriendsRequest().SetAnswer(new ServiceAnswer<FriendListHolder>(value => friends = value)).Execute();
            RunUntil(() => wallet >= 0 && unused != null && friends != null);

            Assert.Equal(GameServer.Account.StartingCurrency, wallet);
            // The starting robot uses 12 of the 100 blocks, 4 of the 8 wheels and 1 of the 2 lasers.
            Assert.Equal(88u, unused.Value[(CubeTypeID)GameServer.Catalog.Block]);
            Assert.Equal(4u, unused.Value[(CubeTypeID)GameServer.Catalog.Wheel]);
            Assert.Equal(1u, unused.Value[(CubeTypeID)GameServer.Catalog.Laser]);
            // The new account's friend list, stored by the request, is empty.
            Assert.Empty(SessionCache.friends);
        }
        finally
        {
            // Runs whether the asserts pass or fail, so the next test gets fresh connections and
            // the previous server.
            CloseConnections();
            PhotonServer.Current = previous;
            UnityEngine.Object.Destroy(root);
        }
    }

    [Fact]
    public void AFriendsClanAndARankThatTheClansLeaderGivesReachThePlayersClient()
    {
        PhotonServer previous = PhotonServer.Current;
        CloseConnections();
        PhotonServer.Current = new GameServer.Server();
        try
        {
            // ann is signed in and a listener for social events is started; the waits below read
            // its effects from SessionCache.
            Authentication.User.Initialize("ann", null, "session", false, null);
            new SocialEventListener(new DependencyBindings());
            // bob signs in on a peer of his own; ann then loads her friends and invites him.
            PhotonPeer bob = SignInElsewhere("bob");
            SessionCache.friends = null;
            Answered<FriendListHolder>(answer => new GetFriendsRequest().SetAnswer(answer));
            var invite = new SendFriendInviteRequest();
            invite.Inject("bob");
            Answered<IList<Friend>>(answer => invite.SetAnswer(answer));
            // bob's operation 1, naming ann, is sent without waiting; the wait after operation 31
            // covers both.
            bob.OpCustom(1, new Dictionary<byte, object> { { 1, "ann" } }, true);

            bob.OpCustom(31, new Dictionary<byte, object> { { 31, "Alpha" }, { 32, "" }, { 34, 0 } }, true);
            // After operation 31, ann's friend entry for bob must show the clan Alpha.
            RunUntil(() => SessionCache.friends[0].ClanName == "Alpha");
            var join = new GetClanInfoRequest2();
            // ann joins Alpha through the clan info request, so that the clan's leader, bob, can
            // give her a rank.
            join.Inject("Alpha");
            Answered<ClanDataAnswer>(answer => join.SetAnswer(answer));
            bob.OpCustom(38, new Dictionary<byte, object> { { 1, "ann" }, { 38, (int)ClanRole.Officer } }, true);
            // Operation 38 names ann and the Officer role, and SessionCache's entry for ann must
            // come to show that role.
            RunUntil(() => SessionCache.itemsByKey["ann"].GetRole() == ClanRole.Officer);
        }
        finally
        {
            CloseConnections();
            PhotonServer.Current = previous;
        }
    }

    [Fact]
    public void APartyInviteIsCancelledWhenTheInviterLeavesThePartyThatItWasFor()
    {
        PhotonServer previous = PhotonServer.Current;
        CloseConnections();
        PhotonServer.Current = new GameServer.Server();
        try
        {
            Authentication.User.Initialize("ann", null, "session", false, null);
            new SocialEventListener(new DependencyBindings());
            SessionCache.friends = null;
            Answered<FriendListHolder>(answer => new GetFriendsRequest().SetAnswer(answer));
            PhotonPeer bob = SignInElsewhere("bob");
            // Operation 10 from bob, naming ann, must give ann a current session; operation 13
            // from bob must then clear it.
            bob.OpCustom(10, new Dictionary<byte, object> { { 1, "ann" } }, true);
            RunUntil(() => SessionCache.currentSession != null);

            bob.OpCustom(13, new Dictionary<byte, object>(), true);
            RunUntil(() => SessionCache.currentSession == null);
        }
        finally
        {
            CloseConnections();
            PhotonServer.Current = previous;
        }
    }

    /// <summary>
    /// Another player, signed in on the social server through a peer of its own.
    /// </summary>
    static PhotonPeer SignInElsewhere(string name)
    {
        // A TCP peer of the player's own, connected to the address and application name that
        // StringLookup returns.
        var peer = new PhotonPeer(ConnectionProtocol.Tcp);
        peer.Connect(StringLookup.Lookup(1458748980), StringLookup.Lookup(1458767007));
        // Operation 230 carries the name with ":1" appended under key 221. The peer does not wait
        // for an answer, so the callers' later waits run the frames that deliver it.
        peer.OpCustom(230, new Dictionary<byte, object> { { 221, name + ":1" } }, true);
        return peer;
    }

    /// <summary>
    /// Sends a request of the client's with the answer given and waits for its success.
    /// </summary>
    static void Answered<T>(Func<IServiceAnswer<T>, IServiceRequest> request)
    {
        bool answered = false;
        // Any success answer sets the flag; its value is ignored.
        request(new ServiceAnswer<T>(value => answered = true)).Execute();
        RunUntil(() => answered);
    }

    /// <summary>
    /// Closes the client's connections as the login screen does, and lets them see it, so that
    /// each test's server sees its own.
    /// </summary>
    static void CloseConnections()
    {
        // Each of these holds a connection or state shared across tests. The three frames after
        // them let the closes go through before a new server is set.
        SharedServices.ResetInstance();
        SharedState.ResetAll();
        GlobalEventBus.Shutdown();
        ServiceSingleton.ReleaseInstance();
        ChatSingleton.ResetAll();
        for (int frame = 0; frame < 3; frame++)
            EngineHost.RunFrame();
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 100 frames. Then done is checked once more and must hold, or the test fails.
        for (int frame = 0; frame < 100 && !done(); frame++)
            EngineHost.RunFrame();
        Assert.True(done());
    }

    static T New<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name);
        // With false, the child keeps its local position under the parent, so it sits at the
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
