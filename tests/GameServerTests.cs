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
            login.username.value = "newcomer";
            login.password.value = "secret";

            login.OnClickLoginButton();
            // The user's standing is the last answer of the sign-in before the e-mail capture.
            RunUntil(() => Authentication.User.Instance().UserBuildNo != null);

            long wallet = -1;
            var walletRequest = new GetLastTimestampTask();
            walletRequest.Inject(true);
            walletRequest.SetAnswer(new ServiceAnswer<long>(value => wallet = value)).Execute();
            ReadOnlyDictionary<CubeTypeID, uint>? unused = null;
            GlobalState.cubeCounts = null;
            new CubeTypeCountsRequest().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, uint>>(value => unused = value)).Execute();
            FriendListHolder friends = null;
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
            SharedServices.ResetInstance();
            SharedState.ResetAll();
            GlobalEventBus.Shutdown();
            ServiceSingleton.ReleaseInstance();
            ChatSingleton.ResetAll();
            PhotonServer.Current = previous;
            UnityEngine.Object.Destroy(root);
        }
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
