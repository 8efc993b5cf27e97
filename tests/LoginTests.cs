/*
 * Drives the Login screen component outside its scene. Each test builds the widgets that Login
 * uses under an inactive root, sets private state by reflection where the screen has no setter,
 * and calls the private Update by hand, since Unity does not call Update on an inactive object.
 * One test checks that an empty username shows the localized empty-name message in the error
 * dialog. The other checks that an unverified-account error leads to a resend request for the name
 * that signed in.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class LoginTests
{
    [Fact]
    public void AnEmptyNameShowsTheScreensOwnErrorInItsDialog()
    {
        var root = new GameObject("UIRoot");
        // Because the root is inactive, Awake does not run when Login is added, so Login works
        // only with these hand-built widgets.
        root.SetActive(false);
        var login = root.AddComponent<Login.Login>();
        login.username = New<UIInput>("Username", root);
        login.password = New<UIInput>("Password", root);
        login.loadingScreen = New<GenericLoadingScreen>("LoadingScreen", root);
        var dialog = New<GenericErrorDialogue>("ErrorDialog", root);
        dialog.graphicHolder = new GameObject("Window");
        dialog.graphicHolder.transform.SetParent(dialog.transform, false);
        dialog.title = New<UILabel>("Title", dialog.graphicHolder);
        dialog.bodyText = New<UILabel>("Body", dialog.graphicHolder);
        dialog.okButton = New<DialogueButton>("OkButton", dialog.graphicHolder);
        dialog.okButton.gameObject.AddComponent<BoxCollider>();
        dialog.okButtonText = New<UILabel>("Label", dialog.okButton.gameObject);
        dialog.okButtonHighlight = New<UIWidget>("Highlight", dialog.okButton.gameObject);
        dialog.cancelButton = New<DialogueButton>("CancelButton", dialog.graphicHolder);
        dialog.cancelButtonText = New<UILabel>("Label", dialog.cancelButton.gameObject);
        login.errorDialog = dialog;
        login.username.value = string.Empty;
        login.password.value = "secret";

        login.OnClickLoginButton();
        // The dialog is checked only after Update has run, so the test invokes the private Update
        // by reflection.
        typeof(Login.Login).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(login, null);

        Assert.True(dialog.isOpen);
        // The message is compared with the string table's entry rather than with literal text, so
        // the test holds for whichever language the table loads.
        Assert.Equal(StringTableBase<StringTable>.Instance.GetString("SIDEKICKEMPTYUSERNAMEERRORMSG"), dialog.bodyText.text);
        Object.Destroy(root);
    }

    [Fact]
    public void AnUnverifiedAccountsResendAsksForTheNameThatSignedIn()
    {
        var root = new GameObject("UIRoot");
        root.SetActive(false);
        var login = root.AddComponent<Login.Login>();
        login.loadingScreen = New<GenericLoadingScreen>("LoadingScreen", root);
        var dialog = login.accountUnverifiedDialog = New<Login.AccountUnverifiedDialog>("AccountUnverifiedDialog", root);
        dialog.panel = dialog.gameObject.AddComponent<UIPanel>();
        // The private _username is set directly, as a completed sign-in would have left it.
        typeof(Login.Login).GetField("_username", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(login, "alice");
        // The exception's message is what selects the unverified-account path.
        login.OnLoginError(new System.Exception("EMAIL_NOT_VERIFIED"));
        typeof(Login.Login).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(login, null);
        // The resend's path is read from standard output, so Console.Out is captured only around
        // the click and restored in finally.
        var output = new System.IO.StringWriter();
        var previous = System.Console.Out;
        System.Console.SetOut(output);
        try { dialog.OnResendEmailClick(); }
        finally { System.Console.SetOut(previous); }

        Assert.Contains("/1/resend-email/alice" + System.Environment.NewLine, output.ToString());
        Object.Destroy(root);
    }

    static T New<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
