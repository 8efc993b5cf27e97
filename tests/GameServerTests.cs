using System;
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

            login.OnClickLoginButton();
            // An account with an e-mail address not yet validated: after the version check, the
            // maintenance check and the user's standing, the login waits on the reminder.
            Authentication.User.Instance().Flags.Add("email");
            RunUntil(() => capture.ValidateEmailDialog.gameObject.activeSelf);

            long wallet = -1;
            var walletRequest = new GetLastTimestampTask();
            walletRequest.Inject(true);
            walletRequest.SetAnswer(new ServiceAnswer<long>(value => wallet = value)).Execute();
            ReadOnlyDictionary<CubeTypeID, uint>? unused = null;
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
            Assert.Empty(SessionCache.friends);
        }
        finally
        {
            CloseConnections();
            PhotonServer.Current = previous;
            UnityEngine.Object.Destroy(root);
        }
    }

    /// <summary>
    /// Closes the client's connections as the login screen does, and lets them see it, so that
    /// each test's server sees its own.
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

    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 100 && !done(); frame++)
            EngineHost.RunFrame();
        Assert.True(done());
    }

    static T New<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
