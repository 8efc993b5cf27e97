/*
 * Tests the pieces of the sign-in flow inside the shared engine host. The e-mail capture, reminder
 * and resend dialogs are built by hand from bare GameObjects, the account web client runs against
 * a local HTTP listener, the scene preload runs against a scripted PhotonServer, and one test
 * checks how a simulated key reaches the input service. Each test builds its own component tree
 * through New<T>, and most of them call Authentication.User.Initialize first so that the dialogs
 * have a signed-in user. Shared state that a test swaps is cleared or restored before the test
 * ends: the ValueRegistry URL table, PhotonServer.Current and a held key.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>
/// Being in the same EngineHost collection as LoginTests means that xUnit does not run these tests
/// in parallel with those ones, which drive the same engine frames and static singletons.
/// </summary>
[Collection("EngineHost")]
public class LoginFlowTests
{
    [Fact]
    public void TheEmailDialogSendsAnAddressOnAndShowsItsMessageForWhatIsNotOne()
    {
        // Only the panel, the input and the message label are wired. The submit callback just
        // records each address it receives, so the test can see which inputs got through.
        GameObject root = new GameObject("EmailCaptureDialog");
        Login.EmailCaptureDialog dialog = root.AddComponent<Login.EmailCaptureDialog>();
        dialog.Panel = root.AddComponent<UIPanel>();
        dialog.EmailAddress = New<UIInput>("EmailAddress", root);
        dialog.EmailAddressMessage = New<UILabel>("Message", root);
        Authentication.User.Initialize("alice", null, "session", false, null);
        List<string> sent = new List<string>();
        dialog.Show((address, done, failed) => sent.Add(address), () => { }, () => { });

        // Each of these lacks something that an address needs: an @, text after it, text before
        // it, no space, no empty label between dots, and a single @. Each one must switch the
        // message label on.
        foreach (string wrong in new[] { "alice", "alice@", "@example.com", "alice smith@example.com", "alice@example..com", "alice@@example.com" })
        {
            dialog.EmailAddress.value = wrong;
            dialog.OnSubmitClicked();
            Assert.True(dialog.EmailAddressMessage.enabled, wrong);
        }
        // A dotted local part with a plus tag and a domain of several labels must pass.
        dialog.EmailAddress.value = "alice.smith+games@mail.example.org";
        dialog.OnSubmitClicked();

        // The label is off, and this is the only address the callback ever received, so none of
        // the six wrong ones was sent.
        Assert.False(dialog.EmailAddressMessage.enabled);
        Assert.Equal(new[] { "alice.smith+games@mail.example.org" }, sent);
        UnityEngine.Object.Destroy(root);
    }

    // An address that the server refuses for another cause than a duplicate, or for too many codes
    // once that dialog closes, lets the sign-in go on as the reminder's skip does.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheResendDialogGoesOnWithTheSignInWhenTheServerRefusesTheAddress(bool tooMany)
    {
        GameObject root = new GameObject("EmailCapture");
        Login.EmailReminderDialog reminder = New<Login.EmailReminderDialog>("EmailReminderDialog", root);
        reminder.Panel = reminder.gameObject.AddComponent<UIPanel>();
        reminder.Submit = New<UIButton>("Submit", reminder.gameObject);
        reminder.Skip = New<UIButton>("Skip", reminder.gameObject);
        reminder.Cancel = New<UIButton>("Cancel", reminder.gameObject);
        // The resend dialog and the too-many dialog sit under root beside the reminder, and the
        // reminder holds a reference to the resend dialog.
        Login.EmailResendDialog resend = reminder.EmailResendDialog = Resend(root);
        resend.tooManyEmailConfirmationDialog = New<Login.TooManyEmailConfirmationDialog>("TooManyEmailConfirmationDialog", root);
        Authentication.User.Initialize("alice", null, "session", false, null);
        int skipped = 0;
        // The send callback always fails: with TooManyConfirmationCodesException when tooMany is
        // true, and with a plain exception otherwise. The skip callback counts how often the
        // sign-in is let go on.
        reminder.Show((address, done, failed) => failed(tooMany ? new Assets.Scripts.Services.Users.TooManyConfirmationCodesException() : new Exception("down")), () => skipped++, () => { });

        // Notify delivers OnClick to the Submit button's object as a real click would, so the
        // reminder's handler for it runs.
        UICamera.Notify(reminder.Submit.gameObject, "OnClick", null);
        resend.EmailAddress.value = "alice@example.com";
        resend.OnClickSubmitButton();
        // When there are too many codes, closing the too-many dialog through its cancel is what
        // lets the sign-in continue, so the count is checked only after that.
        if (tooMany)
            resend.tooManyEmailConfirmationDialog.OnCancelClick();

        // In both cases the sign-in continues exactly once and the resend dialog is hidden.
        Assert.Equal(1, skipped);
        Assert.False(resend.gameObject.activeSelf);
        UnityEngine.Object.Destroy(root);
    }

    // The account service's envelope of code 200 whose data is no object is a failure alone: the
    // e-mail step hears no success after it.
    [Fact]
    public void AnAccountAnswerOfCode200WithoutItsDataIsReportedAsAFailureOnly()
    {
        // Starting a TcpListener on port 0 lets the system pick a free port. The listener is
        // stopped at once so that HttpListener can take that port under an http prefix.
        System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // Only the first request is answered. The reply has a status header of 200, and its body
        // carries 200 under one key and an empty string where the data object would be.
        listener.GetContextAsync().ContinueWith(context =>
        {
            HttpListenerResponse response = context.Result.Response;
            response.Headers.Add(StringLookup.Lookup(1458737562), "200");
            byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"" + StringLookup.Lookup(1458737545) + "\": 200, \"" + StringLookup.Lookup(1458737656) + "\": \"\"}");
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        });
        // ValueRegistry keeps its URL table in a private static field. The test replaces it by
        // reflection so that the account client's lookup resolves to the local listener, then sets
        // it back to null.
        FieldInfo urls = typeof(ValueRegistry).GetField("URLs", BindingFlags.Static | BindingFlags.NonPublic);
        urls.SetValue(null, new Dictionary<string, object> { { StringLookup.Lookup(1458736884), url } });
        Authentication.User.Initialize("alice", null, "session", false, null);
        int failed = 0, succeeded = 0;

        // The loop pumps up to 500 frames with a 2 ms sleep after each, and stops as soon as
        // either callback has fired.
        new AccountWebClient().StartAccountRequest("alice@example.com", data => succeeded++, error => failed++);
        for (int frame = 0; frame < 500 && failed + succeeded == 0; frame++)
        {
            EngineHost.RunFrame();
            System.Threading.Thread.Sleep(2);
        }
        urls.SetValue(null, null);
        listener.Close();
        // Exactly one failure and no success: a client that reported the failure and then also
        // passed the empty data on as a success would fail the second assertion.
        Assert.Equal(1, failed);
        Assert.Equal(0, succeeded);
    }

    [Fact]
    public void TheResendDialogTakesItsLoadingScreenDownOnceTheAddressIsSent()
    {
        GameObject root = new GameObject("EmailCapture");
        Login.EmailResendDialog resend = Resend(root);
        Authentication.User.Initialize("alice", null, "session", false, null);
        // The send callback calls done at once, so the dialog's success path runs inside
        // OnClickSubmitButton itself.
        resend.Show((address, done, failed) => done(), () => { });

        resend.EmailAddress.value = "alice@example.com";
        resend.OnClickSubmitButton();

        // Both the loading screen shown for the send and the dialog itself must be inactive
        // afterwards.
        Assert.False(resend.loadingScreen.gameObject.activeSelf);
        Assert.False(resend.gameObject.activeSelf);
        UnityEngine.Object.Destroy(root);
    }

    /// <summary>
    /// Builds a resend dialog with the fields that its submit path touches. The loading screen sits
    /// under root, beside the dialog rather than inside it.
    /// </summary>
    static Login.EmailResendDialog Resend(GameObject root)
    {
        Login.EmailResendDialog resend = New<Login.EmailResendDialog>("EmailResendDialog", root);
        resend.Panel = resend.gameObject.AddComponent<UIPanel>();
        resend.EmailAddress = New<UIInput>("EmailAddress", resend.gameObject);
        resend.EmailAddressMessage = New<UILabel>("Message", resend.gameObject);
        resend.Submit = New<UIButton>("Submit", resend.gameObject);
        resend.loadingScreen = New<GenericLoadingScreen>("LoadingScreen", root);
        return resend;
    }

    [Fact]
    public void ThePreloadRunsBothBatchesThenTheHubsCubeCatalogLoadsOnceTheLoginScreenHasClosedItsConnections()
    {
        CubeRarityCatalog catalog = null;
        // The engine host runs this callback when SceneLoader loads the hub's scene. The order
        // inside it mirrors the login screen shutting down before the hub's catalog starts.
        EngineHost.RegisterScene(SceneLoader.SceneName, () =>
        {
            // As the hub's scene replaces the login screen: the login screen closes its
            // connections, then the hub's catalog asks for the cubes' data.
            SharedServices.ResetInstance();
            GlobalEventBus.Shutdown();
            // OnDependenciesInjected is called by hand, as injection would call it; the loop below
            // waits on IsLoaded.
            catalog = new CubeRarityCatalog { RequestFactory = new ShipCombatInstaller() };
            catalog.OnDependenciesInjected();
        });
        GameObject root = new GameObject("LoadingScreen");
        GenericLoadingScreen loadingScreen = root.AddComponent<GenericLoadingScreen>();
        loadingScreen.label = New<UILabel>("Message", root);
        loadingScreen.slider = New<UISlider>("Progress", root);
        Authentication.User.Initialize("alice", null, "session", false, null);
        // PhotonServer.Current is replaced by PreloadServer so that the operations of the preload
        // and the catalog get canned replies; the finally block puts the previous server back.
        PhotonServer previous = PhotonServer.Current;
        PhotonServer.Current = new PreloadServer();
        try
        {
            SceneLoader.StartLoading(false, loadingScreen);
            // Runs up to 300 frames, stopping early once the scene callback has built the catalog
            // and it reports loaded.
            for (int frame = 0; frame < 300 && (catalog == null || !catalog.IsLoaded()); frame++)
                EngineHost.RunFrame();

            // A full slider shows that the preload went through both of its batches before the
            // scene changed.
            Assert.Equal(1f, loadingScreen.slider.value);
            Assert.NotNull(catalog);
            Assert.True(catalog.IsLoaded());
        }
        finally
        {
            PhotonServer.Current = previous;
            UnityEngine.Object.Destroy(root);
        }
    }

    [Fact]
    public void AKeyReachesTheActionThatTheInputConfigurationMapsItTo()
    {
        // The key starts released, so the state checked below comes from this key press.
        Assert.False(PlayerInputService.GetInstance().IsButtonHeldByName("LeftControl"));
        // KeyDown alone changes nothing until RunFrame, after which the action reports both its
        // down edge and its held state.
        EngineHost.KeyDown(KeyCode.LeftControl);
        EngineHost.RunFrame();
        try
        {
            Assert.True(PlayerInputService.GetInstance().IsButtonDownByName("LeftControl"));
            Assert.True(PlayerInputService.GetInstance().IsButtonHeldByName("LeftControl"));
        }
        finally
        {
            // Releasing the key and running one more frame leaves it up for later tests in the
            // EngineHost collection.
            EngineHost.KeyUp(KeyCode.LeftControl);
            EngineHost.RunFrame();
        }
    }

    /// <summary>
    /// Parents the new object with false, so it does not keep its world position and sits at its
    /// parent's origin; returns the component of type T that was added to it.
    /// </summary>
    static T New<T>(string name, GameObject parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Answers the connections' sign-in and the operations of the preload and of the cube catalog
    /// with the plainest data that their requests read: no cubes, no friends, no ban.
    /// </summary>
    sealed class PreloadServer : PhotonServer
    {
        /// <summary>
        /// A request whose code has a scripted answer gets a response with the same operation code
        /// and those parameters; any other code falls through to the base server.
        /// </summary>
        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            Dictionary<byte, object> answer = Answer(request.OperationCode);
            if (answer == null)
                return base.OnOperationRequest(connection, request);
            return new OperationResponse { OperationCode = request.OperationCode, Parameters = answer };
        }

        /// <summary>
        /// Maps an operation code to its reply's parameters, keyed by parameter code. Empty maps,
        /// zeros and empty arrays give the requests data to read with no content in it; null means
        /// there is no scripted answer.
        /// </summary>
        Dictionary<byte, object> Answer(byte operation)
        {
            switch (operation)
            {
                // These three codes are answered with no parameters at all.
                case 230:
                case 161:
                case 33:
                    return new Dictionary<byte, object>();
                case 160:
                    return new Dictionary<byte, object> { { 12, Convert.ToBase64String(new byte[16]) } };
                case 2:
                case 5:
                case 6:
                case 79:
                    // These four share one shape: parameter 1 holds an empty map from names to
                    // Hashtables.
                    return new Dictionary<byte, object> { { 1, new Dictionary<string, Hashtable>() } };
                case 11:
                    return new Dictionary<byte, object> { { 15, new[] { 0, 0, 0 } } };
                case 15:
                    return new Dictionary<byte, object> { { 8, 0 }, { 13, 0 }, { 14, 0 }, { 15, 0 }, { 150, false } };
                case 31:
                    return new Dictionary<byte, object> { { 31, new byte[4] } };
                case 34:
                    return new Dictionary<byte, object> { { 36, new Dictionary<string, Hashtable> { { StringLookup.Lookup(1458807563), new Hashtable() } } } };
                case 92:
                    return new Dictionary<byte, object> { { 110, new Hashtable { { StringLookup.Lookup(1458811229), new int[0] }, { StringLookup.Lookup(1458811206), 1f }, { StringLookup.Lookup(1458811043), 1f } } } };
                case 47:
                    return new Dictionary<byte, object> { { 57, new Dictionary<string, Hashtable>() } };
                case 62:
                    return new Dictionary<byte, object> { { 1, new Dictionary<string, Hashtable> { { "SeasonRewardTableComponent", new Hashtable() }, { "SeasonRewardForTierTable", new Hashtable() } } } };
                case 4:
                    return new Dictionary<byte, object> { { 5, new Friend[0] }, { 9, new Hashtable[0] } };
                case 51:
                    return new Dictionary<byte, object> { { 61, new Hashtable() } };
                case 53:
                    return new Dictionary<byte, object> { { 1, new Dictionary<string, Hashtable> { { StringLookup.Lookup(1458809262), Layout() } } } };
                case 75:
                    return new Dictionary<byte, object> { { 75, new Hashtable() } };
                case 72:
                    return new Dictionary<byte, object> { { 196, new Hashtable() } };
                case 164:
                    return new Dictionary<byte, object> { { 195, new Dictionary<string, object> { { StringLookup.Lookup(1458808359), new Dictionary<string, object>() } } } };
                case 16:
                    return new Dictionary<byte, object> { { 16, new Dictionary<int, int>() } };
                case 3:
                    return new Dictionary<byte, object> { { 3, new Hashtable() } };
                case 66:
                    return new Dictionary<byte, object> { { 74, 0L } };
                case 108:
                    return new Dictionary<byte, object> { { 1, new Dictionary<string, Hashtable>() } };
                case 133:
                    return new Dictionary<byte, object> { { 133, 1f } };
            }
            return null;
        }

        /// <summary>
        /// Gives each listed key an empty value: a long zero for the first five, an empty object
        /// array for the next four, an empty string for two keys and an int zero for the last.
        /// </summary>
        static Hashtable Layout()
        {
            Hashtable layout = new Hashtable();
            foreach (int key in new[] { 1458743444, 1458743546, 1458743320, 1458743392, 1458744307 })
                layout[StringLookup.Lookup(key)] = 0L;
            foreach (int key in new[] { 1458743525, 1458743310, 1458743374, 1458744239 })
                layout[StringLookup.Lookup(key)] = new object[0];
            layout[StringLookup.Lookup(1458743502)] = string.Empty;
            layout[StringLookup.Lookup(1458743349)] = string.Empty;
            layout[StringLookup.Lookup(1458744193)] = 0;
            return layout;
        }
    }
}
