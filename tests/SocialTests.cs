/*
 * Drives the hub's social features end to end inside the engine host. Each test builds a Hub,
 * whose container binds services as the hub does, and registers scripted answers on the in-process
 * Server for the web, social and chat operation codes it expects. It then builds the screen's
 * GameObjects by hand, injects them, simulates clicks or signals, runs frames, and checks both the
 * requests the Server recorded and what the views show. Hub owns the shared global state: it swaps
 * PhotonServer.Current and resets GlobalState, SessionCache and the user, then restores them in
 * Dispose. Answers must be registered before the action that sends them, views must exist before
 * Hub.Inject, and Frames must follow each action because requests and responses resolve across
 * engine frames.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Xunit;

// The hub's social jobs, each through its presenter and the classes that the hub joins to it, with
// a server in the test that answers their requests and sends the events that they wait for.
[Collection("EngineHost")]
public class SocialTests
{
    /// <summary>
    /// The screen opens on preset 2, because AvatarScreenOf's answer to web 110 puts 2 under
    /// parameter 129. Clicking the button whose index is 5 must then save 5 under 129 with false
    /// under 130, send social 6, swap the avatar's texture to preset 5 and close the screen.
    /// </summary>
    [Fact]
    public void ClickingTheOwnAvatarOpensItsScreenWhereAChosenPresetIsSavedFriendsToldAndTheAvatarShown()
    {
        using (Hub hub = new Hub())
        {
            // AvatarScreenOf registers the answers for web 110, web 111 and social 6 that this
            // test relies on, and returns only once the screen is open.
            AvatarSelectionView screen = AvatarScreenOf(hub);
            PresetAvatarMap presets = hub.container.Build<AvatarCatalogService>().GetPresetAvatarMap();
            AvatarViewLocalPlayer avatar = hub.root.GetComponentInChildren<AvatarViewLocalPlayer>();
            // AvatarScreenOf gives every preset its own new texture object, so Assert.Same
            // identifies exactly which preset the avatar shows.
            Assert.Same(presets.presetAvatarMap[2].Texture, avatar.Texture.mainTexture);

            // Preset5 is the PresetButton whose index AvatarScreenOf set to 5, so this click
            // chooses preset 5.
            UICamera.Notify(screen.transform.Find("Preset5").gameObject, "OnClick", null);
            hub.Frames();

            // Asked returns the last request recorded under the key, so this reads the save that
            // followed the click, not any earlier request.
            Assert.Equal(5, hub.server.Asked("web", 111).Parameters[129]);
            Assert.Equal(false, hub.server.Asked("web", 111).Parameters[130]);
            // Social 6 is only checked as sent; its parameters are not examined.
            Assert.NotNull(hub.server.Asked("social", 6));
            Assert.Same(presets.presetAvatarMap[5].Texture, avatar.Texture.mainTexture);
            Assert.False(screen.gameObject.activeSelf);
            // exceptions gathers every exception logged during the test, so an empty string means
            // none was logged anywhere along the flow.
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The upload button's file browser sends the image at the path given (operation 112), which is
    // then saved as the player's own avatar (operation 111).
    [Fact]
    public void AnImageChosenInTheUploadsFileBrowserIsSentAndSavedAsThePlayersOwnAvatar()
    {
        // Web 112 is added on top of the answers AvatarScreenOf registers; its keys differ from
        // theirs, so the order of registration does not matter.
        using (Hub hub = new Hub())
        {
            hub.server.On("web", 112, request => Params());
            AvatarSelectionView screen = AvatarScreenOf(hub);
            string path = System.IO.Path.GetTempFileName();
            // The browser reads a real file from disk, so a temporary file is given a fixed short
            // content first.
            System.IO.File.WriteAllBytes(path, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 4 });

            // The Upload button opens the file browser; setting the path input and submitting it
            // then acts like a user typing a path.
            UICamera.Notify(screen.transform.Find("Upload").gameObject, "OnClick", null);
            screen.fileBrowser.pathInput.value = path;
            screen.fileBrowser.pathInput.Submit();
            hub.Frames();
            // The file is deleted only after Frames, because the browser reads it while the frames
            // run.
            System.IO.File.Delete(path);
            Assert.NotNull(hub.server.Asked("web", 112));
            // Parameter 130 is true here but false in the preset test, so the save separates an
            // uploaded image from a chosen preset.
            Assert.Equal(true, hub.server.Asked("web", 111).Parameters[130]);
            Assert.False(screen.gameObject.activeSelf);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The avatar selection screen, with its presets, upload button and file browser, opened from
    // the player's own avatar, whose preset the web server gives.
    static AvatarSelectionView AvatarScreenOf(Hub hub)
    {
        // False under 130 and 2 under 129 make the player's current avatar preset 2, which the
        // preset test checks before clicking.
        hub.server.On("web", 110, request => Params(130, false, 129, 2));
        hub.server.On("web", 111, request => Params());
        hub.server.On("social", 6, request => Params());
        hub.container.BindSelf<AvatarCatalogService>();
        hub.container.BindSelf<LocalAvatarPresenter>();
        hub.container.BindSelf<AvatarSelectionScreen>();
        // Each preset is given a distinct 1x1 texture so the tests can tell presets apart by
        // reference.
        foreach (PresetAvatarMap.PresetAvatar preset in hub.container.Build<AvatarCatalogService>().GetPresetAvatarMap().presetAvatarMap)
            preset.Texture = new Texture2D(1, 1);
        // The screen state must be registered with the screen manager before the avatar's button
        // can open it.
        hub.screens.RegisterScreens(new IHudState[] { hub.container.Build<AvatarSelectionScreen>() });
        AvatarSelectionView screen = hub.New<AvatarSelectionView>("AvatarSelection", hub.root);
        // The screen starts inactive, so the activeSelf check below proves that the avatar's click
        // opened it.
        screen.gameObject.SetActive(false);
        hub.New<AvatarSelectionView.PresetButton>("Preset5", screen.gameObject).index = 5;
        hub.New<ButtonTypeBroadcaster>("Upload", screen.gameObject).buttonType = ButtonType.Upload;
        screen.fileBrowser = hub.New<FileBrowser>("FileBrowser", screen.gameObject);
        // The browser's panel is its own GameObject, so showing or hiding the panel shows or hides
        // the browser itself.
        screen.fileBrowser.panel = screen.fileBrowser.gameObject;
        screen.fileBrowser.titleLabel = hub.New<UILabel>("Title", screen.gameObject);
        screen.fileBrowser.pathInput = hub.New<UIInput>("Path", screen.gameObject);
        AvatarViewLocalPlayer avatar = hub.New<AvatarViewLocalPlayer>("Avatar", hub.root);
        avatar.Texture = hub.New<UITexture>("Texture", avatar.gameObject);
        hub.New<ButtonTypeBroadcaster>("Button", avatar.gameObject).buttonType = ButtonType.ShowAPanel;
        // Inject injects every behaviour under root and signals that the framework has started;
        // Frames then lets the presenters load the current avatar through web 110 before the
        // click.
        hub.Inject();
        hub.Frames();
        // The avatar's ShowAPanel button opens the screen within the click itself, which is why
        // the assert needs no frames in between.
        UICamera.Notify(avatar.transform.Find("Button").gameObject, "OnClick", null);
        Assert.True(screen.gameObject.activeSelf);
        return screen;
    }

    // The invite's accept button (operation 1) lists the inviter as a friend; its decline button
    // (operation 2) takes the inviter off the list.
    [Theory]
    [InlineData(1458711317, 1, true)]
    [InlineData(1458711300, 2, false)]
    public void TheFriendScreenListsTheFriendsAndAnInviteAcceptedOrDeclinedThereGoesToTheServerAndIsListedSo(int button, byte code, bool accepted)
    {
        // Each data row pairs a hidden button text with the operation it should send. Code 1 with
        // accepted true leaves the friend listed as Accepted, while code 2 leaves no friend row at
        // all.
        using (Hub hub = new Hub())
        {
            // Social 4 answers with whatever this list holds at the time of the request, so
            // changing it inside the code's answer changes what the next fetch lists.
            List<Friend> friends = new List<Friend> { new Friend("bob", FriendInviteStatus.InvitePending) };
            hub.server.On("social", 4, request => Params(5, friends.ToArray(), 9, new Hashtable[0]));
            hub.server.On("social", code, request =>
            {
                // The list is emptied and the friend added back as Accepted only when accepting.
                // The refetch after the click therefore lists either an accepted friend or
                // nothing.
                friends.Clear();
                if (accepted)
                    friends.Add(new Friend("bob", FriendInviteStatus.Accepted));
                return Params();
            });
            FriendScreen screen = FriendScreenOf(hub);
            // Listed reads the first row whose entry is a FriendEntry; before the click that row
            // shows the pending invite from the first fetch.
            Assert.Equal(FriendInviteStatus.InvitePending, Listed(screen).InviteStatus);
            // ClickInFriendList reads SessionCache.friends[0], so it depends on FriendScreenOf
            // having already filled the cache through social 4.
            ClickInFriendList(hub, screen, button);
            Assert.Equal("bob", hub.server.Asked("social", code).Parameters[1]);
            // With no row left after a decline, Listed returns null and the null-conditional
            // yields null, which matches the expected value.
            Assert.Equal(accepted ? FriendInviteStatus.Accepted : (FriendInviteStatus?)null, Listed(screen)?.InviteStatus);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A name without the code's pattern is refused with its reason; a name with it is invited
    // (operation 0) and listed once the friends are fetched again.
    [Fact]
    public void TheAddFriendWindowRefusesANameThatFailsTheCheckAndInvitesOneThatPasses()
    {
        using (Hub hub = new Hub())
        {
            // The valid name is "bob" followed by a looked-up string; plain "bob" is the name
            // refused first.
            string bob = "bob" + StringLookup.Lookup(1458707497);
            // The answer to the invite echoes the name under parameter 1, with a hashtable under
            // 9.
            hub.server.On("social", 0, request => Params(1, bob, 9, new Hashtable { { StringLookup.Lookup(1458747091), false }, { StringLookup.Lookup(1458746918), 0 } }));
            // The refetch after the invite lists the new name as InviteSent, which the final
            // assert reads from SessionCache.
            hub.server.On("social", 4, request => Params(5, new[] { new Friend(bob, FriendInviteStatus.InviteSent) }, 9, new Hashtable[0]));
            hub.BindGui();
            // Components added to an inactive GameObject don't get Awake until it is activated, so
            // the view's parts are all assigned before it starts.
            GameObject window = new GameObject("AddFriend");
            window.SetActive(false);
            window.transform.SetParent(hub.root.transform, false);
            AddFriendView view = window.AddComponent<AddFriendView>();
            // Part returns the GameObject of a component view whose widget field already holds a
            // widget of the given type.
            view.inviteFriendButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, view, "Invite", "button");
            view.closeFriendInvitationButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, view, "Close", "button");
            view.dismissButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, view, "Dismiss", "button");
            view.playerNameTextField = Part<UIInput, Robocraft.GUI.GenericTextEntryComponentView>(hub, view, "Name", "textEntry");
            view.errorLabel = Part<UILabel, Robocraft.GUI.GenericTextLabelComponentView>(hub, view, "Error", "label");
            window.SetActive(true);
            hub.Inject();
            // The installer builds the window from its parts; the lookups below find children
            // named with Unity's "(Clone)" suffix, which shows that it instantiates copies of
            // them.
            hub.container.Inject(new AddFriendViewInstaller()).ReceiveGameObject(window);

            window.transform.Find("Name(Clone)").GetComponent<UIInput>().value = "bob";
            UICamera.Notify(window.transform.Find("Invite(Clone)").gameObject, "OnClick", null);
            hub.Frames();
            // No social 0 request was recorded at all, so the refused name never reaches the
            // server.
            Assert.Null(hub.server.Asked("social", 0));
            // The label holds the localisation key itself, not translated text.
            Assert.Equal("STR_SOCIAL_REASON_INVALID_USERNAME", window.transform.Find("Error(Clone)").GetComponent<UILabel>().text);

            window.transform.Find("Name(Clone)").GetComponent<UIInput>().value = bob;
            UICamera.Notify(window.transform.Find("Invite(Clone)").gameObject, "OnClick", null);
            hub.Frames();
            Assert.Equal(bob, hub.server.Asked("social", 0).Parameters[1]);
            // SessionCache.friends is refilled by the social 4 refetch, whose answer holds only
            // the invited name.
            Assert.Equal(FriendInviteStatus.InviteSent, SessionCache.friends[0].InviteStatus);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A part of a view: its widget and the GUI component view that shows it.
    static GameObject Part<TWidget, TPart>(Hub hub, Component view, string name, string widgetField) where TWidget : Component where TPart : Component
    {
        // The component view sits on a new child GameObject of the view, named as given.
        TPart part = hub.New<TPart>(name, view.gameObject);
        // Type.GetField(string) finds public fields only, so widgetField must name a public field
        // of TPart. If none matches, it returns null and SetValue throws.
        typeof(TPart).GetField(widgetField).SetValue(part, part.gameObject.AddComponent<TWidget>());
        return part.gameObject;
    }

    // The friend's menu, opened from its row, removes the friend (operation 3) once its confirm is
    // answered.
    [Fact]
    public void AFriendsMenuOpenedFromItsRowRemovesTheFriendOnceConfirmed()
    {
        using (Hub hub = new Hub())
        {
            // The social 4 answer always returns this unchanged list, so any removal seen later
            // cannot have come from a refetch.
            List<Friend> friends = new List<Friend> { new Friend("bob", FriendInviteStatus.Accepted) };
            hub.server.On("social", 4, request => Params(5, friends.ToArray(), 9, new Hashtable[0]));
            hub.server.On("social", 19, request => Params());
            hub.server.On("social", 18, request => Params());
            hub.server.On("social", 3, request => Params());
            hub.container.BindSelf<FriendPopupController>();
            FriendScreen screen = FriendScreenOf(hub);
            // The Friend-type popup menu gets an item template and a table for its items, and is
            // then built by PopupMenuInstaller.
            Robocraft.GUI.GenericPopupMenuView menu = hub.New<Robocraft.GUI.GenericPopupMenuView>("Menu", hub.root);
            menu.popupMenuType = Robocraft.GUI.PopupMenuType.Friend;
            menu.popupItemTemplate = new GameObject("Item");
            menu.itemTable = hub.New<UITable>("Items", menu.gameObject);
            hub.container.Inject(new PopupMenuInstaller()).ReceiveGameObject(menu.gameObject);
            // The confirm button is a part of the menu named by a hidden string;
            // NamedComponentInstaller then hands it over to the code that looks it up by that
            // name.
            GameObject confirm = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, menu, StringLookup.Lookup(1458706014), "button");
            hub.container.Inject(new NamedComponentInstaller()).ReceiveGameObject(confirm);

            // The click on the row's menu button is the UI camera's event, at the pointer.
            UICamera.currentCamera = hub.New<Camera>("UICamera", hub.root);
            // Both are static members of UICamera, so they stay set after the test ends.
            UICamera.currentTouch = new UICamera.MouseOrTouch();
            ClickInFriendList(hub, screen, 1458710519);
            // The menu item named by the hidden string opens the confirm; the confirm's click then
            // sends social 3.
            UICamera.Notify(menu.transform.Find("Items/" + StringLookup.Lookup(1458712027)).gameObject, "OnClick", null);
            UICamera.Notify(confirm, "OnClick", null);
            hub.Frames();
            Assert.Equal("bob", hub.server.Asked("social", 3).Parameters[1]);
            // The answer to social 4 still lists the friend, so the empty cache shows that the
            // removal itself cleared the entry.
            Assert.Empty(SessionCache.friends);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The friend screen, built by its factory as the hub's is, opened with its list fetched.
    static FriendScreen FriendScreenOf(Hub hub)
    {
        // The friend screen is built as its factory builds the hub's one, then opened with its
        // friend list already fetched.
        hub.BindGui();
        hub.container.BindSelf<FriendScreenMediator>();
        hub.container.BindSelf<FriendListController>();
        hub.container.BindSelf<LocalizationListener>();
        FriendScreen screen = hub.New<FriendScreen>("Friends", hub.root);
        // One GameObject serves as the main panel and as both layouts, so either layout that gets
        // shown activates the same panel.
        screen.mainPanel = screen.minimizedLayout = screen.maximizedLayout = new GameObject("Panel");
        screen.mainPanel.transform.SetParent(screen.transform, false);
        Mothership.FriendListView list = hub.New<Mothership.FriendListView>("List", screen.mainPanel);
        // Each template is a child of the list, and the Row templates record whatever entry they
        // are given.
        list.FriendListTemplate = hub.New<Robocraft.GUI.FriendListComponentView>("Template", list.gameObject).gameObject;
        list.FriendListItemTemplate = hub.New<Row>("Row", list.gameObject).gameObject;
        list.FriendListHeaderItemTemplate = hub.New<Row>("Header", list.gameObject).gameObject;
        list.FriendListContainerArea = hub.New<UIWidget>("Area", list.gameObject).gameObject;
        list.AddFriendButton = hub.New<UIButton>("Add", list.gameObject).gameObject;
        // The panel starts hidden, so the final assert proves that the maximize message showed it.
        screen.mainPanel.SetActive(false);
        hub.Inject();
        // The factory runs after Inject, so the behaviours it adds are injected through the hub's
        // hierarchy listener.
        hub.container.Inject(new FriendScreenFactory()).ReceiveGameObject(screen.gameObject);
        // These frames let the list fetch through social 4 and fill SessionCache.friends before
        // the screen is opened.
        hub.Frames();
        // DeepBroadcast sends the message from root down to every listener in the hierarchy,
        // including the friend screen.
        new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeFriendScreen, string.Empty, null));
        Assert.True(screen.mainPanel.activeSelf);
        return screen;
    }

    // A click on the button of the first friend's row that the hidden string names.
    static void ClickInFriendList(Hub hub, FriendScreen screen, int button)
    {
        // The payload pairs the first cached friend with the text of the button that was clicked,
        // and that text selects the action the list takes.
        FriendListEntryData.FriendListEntryPayload entry = new FriendListEntryData.FriendListEntryPayload { FriendInfo = SessionCache.friends[0], Text = StringLookup.Lookup(button) };
        // The signal bubbles up from a transform inside the friend list to its chain root, as a
        // click on a row's button does. The add-friend button only serves as that starting point.
        new Svelto.SignalChain.BubbleSignal<Svelto.SignalChain.IChainRoot>(screen.GetComponentInChildren<Mothership.FriendListView>().AddFriendButton.transform).Dispatch(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.ButtonWithinListClicked, string.Empty, string.Empty, new FriendListEntryData(entry)));
        hub.Frames();
    }

    /// <summary>
    /// Creating a clan with an empty name is refused with a localised error, while a name plus an
    /// avatar sends social 31 and switches to the clan view. Leaving through social 40 then
    /// switches back to the create view.
    /// </summary>
    [Fact]
    public void AClanWithoutANameIsRefusedOneWithANameIsCreatedAndShownWithItsMembersAndLeavingItGoesBackToCreation()
    {
        using (Hub hub = new Hub())
        {
            // Social 31 creates the clan and social 40 leaves it; both answer with empty
            // parameters.
            hub.server.On("social", 31, request => Params());
            hub.server.On("social", 40, request => Params());
            // AnnsClan supplies the answers that show the new clan with its single member.
            AnnsClan(hub);
            ClanScreen screen = ClanScreenOf(hub);
            Mothership.CreateClanView create = screen.GetComponentInChildren<Mothership.CreateClanView>(true);
            Mothership.YourClanView yours = screen.GetComponentInChildren<Mothership.YourClanView>(true);
            hub.Frames();

            new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeClanScreen, string.Empty, null));
            // SessionCache.currentClan was reset by the Hub, so maximizing shows the create view.
            Assert.True(create.gameObject.activeSelf);
            hub.Frames();
            UICamera.Notify(create.transform.Find("Create").gameObject, "OnClick", null);
            hub.Frames();
            // Clicking Create with an empty name records no social 31 request.
            Assert.Null(hub.server.Asked("social", 31));
            // The label at index 1 of the create view's labels, in hierarchy order and counting
            // inactive ones, must show the localised string for the hidden key.
            Assert.Equal(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708359)), create.GetComponentsInChildren<UILabel>(true)[1].text);

            // The name pattern is a hidden string, whose placeholder only its own text matches.
            create.transform.Find("Name").GetComponent<UIInput>().value = StringLookup.Lookup(1458707497);
            // CreateClanAvatarChanged carries a one-byte array as the avatar, sent from the Name
            // field so that it bubbles up through the create view.
            new Svelto.SignalChain.BubbleSignal<Svelto.SignalChain.IChainRoot>(create.transform.Find("Name")).Dispatch(new Mothership.SocialMessage(Mothership.SocialMessageType.CreateClanAvatarChanged, string.Empty, new byte[1]));
            UICamera.Notify(create.transform.Find("Create").gameObject, "OnClick", null);
            hub.Frames();
            // Parameter 31 of the create request holds the clan name that was typed.
            Assert.Equal(StringLookup.Lookup(1458707497), hub.server.Asked("social", 31).Parameters[31]);
            Assert.True(yours.gameObject.activeSelf);
            Assert.False(create.gameObject.activeSelf);
            // A member row named "ann" comes from social 33's answer in AnnsClan, as a
            // ClanMemberSortingData entry.
            Assert.Contains(yours.GetComponentsInChildren<Row>(), row => row.entry is ClanMemberSortingData && ((ClanMemberSortingData)row.entry).Member.Name == "ann");

            // Leaving sends social 40 and brings the create view back in place of the clan view.
            UICamera.Notify(yours.leaveButton, "OnClick", null);
            hub.Frames();
            Assert.NotNull(hub.server.Asked("social", 40));
            Assert.True(create.gameObject.activeSelf);
            Assert.False(yours.gameObject.activeSelf);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A past season whose reward is not yet claimed (operation 50) shows its screen after the hub's
    // loading, with the season's figures; its confirm claims the reward (operation 51) and closes it.
    [Fact]
    public void AnUnclaimedClanSeasonRewardShowsItsScreenWithTheSeasonsFiguresAndItsConfirmClaimsIt()
    {
        // The season reward is loaded through social 50 and shown in its screen, whose labels show
        // the clan name, robits and personal experience. The confirm then claims the reward
        // through social 51 and closes the screen.
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 52, request => Params());
            // The asserts tie parameter 31 ("annsclan") to the clan name label, 47 (500) to the
            // end of the robits label, and 57 (80) to the personal experience label.
            hub.server.On("social", 50, request => Params(49, 11, 63, 2026, 47, 500, 46, false, 54, 40, 55, 120, 31, "annsclan", 57, 80));
            hub.server.On("social", 51, request => Params(50, 10500L, 47, 500, 49, 11));
            hub.BindGui();
            hub.container.BindSelf<ClanSeasonRewardPresenter>();
            hub.container.BindSelf<ClanRewardPresenter>();
            // ITimestampListener is served by ServerTimeService for the reward presenters.
            hub.container.Bind<ITimestampListener>().AsSingle<ServerTimeService>();
            ClanSeasonRewardScreenView view = hub.New<ClanSeasonRewardScreenView>("SeasonReward", hub.root);
            view.confirmButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, view, "Confirm", "button");
            view.clanAvatar = Part<UITexture, Robocraft.GUI.GenericImageComponentView>(hub, view, "Avatar", "image");
            // The six labels are made in a fixed order, and the fields below and the asserts use
            // these indices.
            UILabel[] labels = new UILabel[6];
            for (int i = 0; i < labels.Length; i++)
                labels[i] = Part<UILabel, Robocraft.GUI.GenericTextLabelComponentView>(hub, view, "Label" + i, "label").GetComponent<UILabel>();
            view.clanSeasonLabel = labels[0].gameObject;
            view.clanNameLabel = labels[1].gameObject;
            view.robitsLabel = labels[2].gameObject;
            view.personalSeasonExperienceLabel = labels[3].gameObject;
            view.averageSeasonExperienceLabel = labels[4].gameObject;
            view.totalSeasonExperienceLabel = labels[5].gameObject;
            // The view starts inactive, so its activation shows that ShowScreen brought it up.
            view.gameObject.SetActive(false);
            ClanSeasonRewardPresenter presenter = hub.container.Build<ClanSeasonRewardPresenter>();
            hub.screens.RegisterScreens(new IHudState[] { presenter });
            hub.Inject();

            // The hub's start loads the season, then shows its screen if there is a reward.
            TaskRunner.Instance.Run(presenter.LoadDataRoutine());
            // The frames let the load routine get its answer from social 50.
            hub.Frames();
            // With this answer, the presenter's check returns true once loading has finished, and
            // the screen is then shown explicitly.
            Assert.True(presenter.IsRewardClaimed());
            hub.screens.ShowScreen(GuiScreens.ClanSeasonRewardScreen);
            hub.Frames();
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal("annsclan", labels[1].text);
            Assert.EndsWith("500", labels[2].text);
            Assert.Equal("80", labels[3].text);

            UICamera.Notify(view.confirmButton, "OnClick", null);
            hub.Frames();
            // Parameter 1 is the logged-in user name that the Hub set in its constructor.
            Assert.Equal("ann", hub.server.Asked("social", 51).Parameters[1]);
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The search tab sends the typed text (operation 32) and lists the clans found; one opened from
    // the list is shown (operation 33) and joined with its join button (operation 34).
    [Fact]
    public void AClanSearchedForIsListedOpenedFromTheListAndJoined()
    {
        // A search sends the typed text under parameter 39 of social 32, and its single result is
        // listed in a row. Opening that row sends social 33 with the clan name under 31, and the
        // join button then sends social 34 with the same name.
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 18, request => Params());
            hub.server.On("social", 43, request => Params());
            // The search answer is one clan hashtable with byte keys, named "bobsclan".
            hub.server.On("social", 32, request => Params(42, new[] { new Hashtable { { (byte)31, "bobsclan" }, { (byte)32, string.Empty }, { (byte)34, 0 }, { (byte)35, 1 } } }));
            // Opening and joining answer with the same shape of clan: no members, a float under
            // 51, the name under 31.
            hub.server.On("social", 33, request => Params(36, new Hashtable[0], 51, 0f, 31, "bobsclan", 32, string.Empty, 34, 0));
            hub.server.On("social", 34, request => Params(36, new Hashtable[0], 51, 0f, 31, "bobsclan", 32, string.Empty, 34, 0));
            ClanScreen screen = ClanScreenOf(hub);
            hub.Frames();
            new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeClanScreen, string.Empty, null));
            // Selecting the second tab shows the search view, since GetComponentInChildren without
            // includeInactive finds only active components.
            new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.SelectTab2, string.Empty, null));
            hub.Frames();
            Mothership.SearchClansView search = screen.GetComponentInChildren<Mothership.SearchClansView>();

            // The input and the button are named by the same hidden strings that ClanScreenOf gave
            // them.
            search.transform.Find(StringLookup.Lookup(1458713479)).GetComponent<UIInput>().value = "bob";
            UICamera.Notify(search.transform.Find(StringLookup.Lookup(1458713499)).gameObject, "OnClick", null);
            hub.Frames();
            Assert.Equal("bob", hub.server.Asked("social", 32).Parameters[39]);
            // Template rows have a null entry, so the first row holding an entry is the clan that
            // was found.
            Row found = Array.Find(search.GetComponentsInChildren<Row>(), row => row.entry != null);
            Assert.NotNull(found);

            // The open message carries the row and the clan's name, with "Open" as its text.
            ListEntryData open = new ListEntryData(found, ((ClanInfo2)found.entry).Name);
            new Svelto.SignalChain.BubbleSignal<Svelto.SignalChain.IChainRoot>(found.transform).Dispatch(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.ButtonWithinListClicked, string.Empty, "Open", open));
            hub.Frames();
            Assert.Equal("bobsclan", hub.server.Asked("social", 33).Parameters[31]);
            // GetComponentInChildren without includeInactive finds the clan view only if opening
            // the clan made it active.
            Mothership.YourClanView yours = screen.GetComponentInChildren<Mothership.YourClanView>();
            UICamera.Notify(yours.joinButton, "OnClick", null);
            hub.Frames();
            Assert.Equal("bobsclan", hub.server.Asked("social", 34).Parameters[31]);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    /// <summary>
    /// The invitations fetched through social 39 are listed when the clan screen opens. Accepting
    /// one from its row sends social 36 with the clan's name and shows the clan view.
    /// </summary>
    [Fact]
    public void AnInvitationListedAsTheClanScreenOpensIsAcceptedFromTheListAndItsClanShown()
    {
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 43, request => Params());
            // Social 39 answers with a single invitation from "bob" to "bobsclan".
            hub.server.On("social", 39, request => Params(42, new[] { Params(1, "bob", 31, "bobsclan", 35, 1, 13, false, 14, 0) }));
            hub.server.On("social", 36, request => Params(36, new Hashtable[0], 51, 0f, 31, "bobsclan", 32, string.Empty, 34, 0));
            ClanScreen screen = ClanScreenOf(hub);
            // The hub's startup loads the player's clan and invitations.
            TaskRunner.Instance.Run(hub.container.Build<ClanScreenPresenter>().LoadClanRoutine());
            // The frames let the clan load (social 43) and the invitations (social 39) arrive
            // before the screen is opened.
            hub.Frames();

            new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeClanScreen, string.Empty, null));
            hub.Frames();
            // Invitation rows hold a ServerEndpoint as their entry, which picks out the invite row
            // from the other rows.
            Row invite = Array.Find(screen.GetComponentsInChildren<Row>(), row => row.entry is ServerEndpoint);
            // The accept message is built from the entry's host together with the row, and it
            // bubbles up from the row.
            new Svelto.SignalChain.BubbleSignal<Svelto.SignalChain.IChainRoot>(invite.transform).Dispatch(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.ButtonWithinListClicked, string.Empty, "Accept", new GenericComponentData(((ServerEndpoint)invite.entry).host, "Accept", default(GenericListEntryCategory), invite)));
            hub.Frames();
            // Parameter 31 of social 36 holds the name of the invited clan.
            Assert.Equal("bobsclan", hub.server.Asked("social", 36).Parameters[31]);
            Assert.True(screen.GetComponentInChildren<Mothership.YourClanView>(true).gameObject.activeSelf);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The chat command ignores an accepted friend after a confirm, whose one OK closes it over the
    // open friend screen: the friend is taken off the friends (operation 3) and ignored (operation 9).
    [Fact]
    public void AFriendIgnoredFromTheChatIsConfirmedWithOneOkOverTheOpenFriendScreenUnfriendedAndIgnored()
    {
        // The chat command ignores an accepted friend. The friend is listed through social 4, the
        // confirm opens through InfoDialogComponent, and its OK sends social 3 and chat 9.
        using (Hub hub = new Hub())
        {
            // Web 14 answers three false flags under parameters 10, 11 and 12.
            hub.server.On("web", 14, request => Params(10, false, 11, false, 12, false));
            hub.server.On("social", 4, request => Params(5, new[] { new Friend("bob", FriendInviteStatus.Accepted) }, 9, new Hashtable[0]));
            hub.server.On("social", 3, request => Params());
            hub.server.On("social", 19, request => Params());
            // Chat 8 answers an empty string array under 15.
            hub.server.On("chat", 8, request => Params(15, new string[0]));
            hub.server.On("chat", 9, request => Params());
            hub.BindChat();
            // FriendsPresenterBase is bound here again, after BindChat has already bound it.
            hub.container.Bind<FriendsPresenterBase>().AsSingle<ConfirmDialogPresenter>();
            hub.container.BindSelf<InfoDialogComponent>();
            hub.container.BindSelf<FriendScreenMediator>();
            hub.screens.RegisterScreens(new IHudState[] { hub.container.Build<InfoDialogComponent>() });
            GenericInfoDialogue dialog = hub.New<GenericInfoDialogue>("InfoDialog", hub.root);
            // One label serves as the title, body and both button texts.
            dialog.title = dialog.bodyText = dialog.okButtonText = dialog.cancelButtonText = dialog.gameObject.AddComponent<UILabel>();
            dialog.okButton = hub.New<DialogueButton>("Ok", dialog.gameObject);
            dialog.cancelButton = hub.New<DialogueButton>("Cancel", dialog.gameObject);
            dialog.okButtonHighlight = dialog.okButton.gameObject.AddComponent<UIWidget>();
            dialog.graphicHolder = dialog.gameObject;
            Mothership.GUI.Social.SocialGUIView social = hub.New<Mothership.GUI.Social.SocialGUIView>("Social", hub.root);
            FriendScreen friends = hub.New<FriendScreen>("Friends", social.gameObject);
            friends.mainPanel = new GameObject("Panel");
            friends.mainPanel.transform.SetParent(friends.transform, false);
            // The friend screen starts hidden, so the IsActive check below proves that the
            // maximize message opened it.
            friends.HideMainPanel();
            // The binder sets up the social GUI around the view, and its injected parts are
            // completed by the Inject that follows.
            hub.container.Inject(new SocialGuiBinder()).InitializeSocialGui(social.gameObject);
            hub.Inject();
            // Building the presenter here creates it before the frames run and before the command
            // arrives.
            hub.container.Build<FriendsPresenterBase>();
            hub.Frames();

            social.DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeFriendScreen, string.Empty, null));
            Assert.True(friends.IsActive());
            // The command text is "FriendsList", then a hidden string, then the friend's name.
            hub.container.Build<CommandRouter>().RunCommand("FriendsList" + StringLookup.Lookup(1458735671) + "bob");
            hub.Frames();
            Assert.True(dialog.isOpen);
            UICamera.Notify(dialog.okButton.gameObject, "OnClick", null);
            hub.Frames();
            Assert.False(dialog.isOpen);
            // Closing the confirm also leaves the friend screen inactive.
            Assert.False(friends.IsActive());
            Assert.Equal("bob", hub.server.Asked("social", 3).Parameters[1]);
            Assert.Equal("bob", hub.server.Asked("chat", 9).Parameters[7]);
            // The Hub reset BlockedNames to null, so the friend's name in it comes from this
            // ignore.
            Assert.Contains("bob", GlobalState.BlockedNames);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    /// <summary>
    /// Joining channels through chat 11 and 12 makes "general" the current channel. Typed text is
    /// sent to it with chat 2, and a chat event from another sender is then shown in the history
    /// next to the sent line.
    /// </summary>
    [Fact]
    public void TheChatTakesUpItsChannelsSendsWhatIsTypedThereAndShowsWhatOthersSay()
    {
        using (Hub hub = new Hub())
        {
            // The channel is a hashtable keyed by hidden strings, holding the name "general", an
            // empty member array and the public channel type.
            Hashtable general = new Hashtable { { StringLookup.Lookup(1458747028), "general" }, { StringLookup.Lookup(1458747014), new Hashtable[0] }, { StringLookup.Lookup(1458747124), ChannelType.Public } };
            // Chat 11 and chat 12 both answer with the same single-channel list under parameter
            // 18.
            hub.server.On("chat", 11, request => Params(18, new[] { general }));
            hub.server.On("chat", 12, request => Params(18, new[] { general }));
            hub.server.On("chat", 2, request => Params());
            hub.server.On("web", 18, request => Params(17, new Hashtable()));
            hub.BindChat();
            // The chat view is built outside root, handed to the composition root, and only then
            // parented under root, so that the Inject below reaches it.
            ChatView chat = new GameObject("Chat").AddComponent<ChatView>();
            hub.New<ChatFilterView>("Filter", chat.gameObject);
            ChatInputView input = hub.New<ChatInputView>("Input", chat.gameObject);
            input.input = input.gameObject.AddComponent<UIInput>();
            BetterUITextList history = hub.New<BetterUITextList>("History", chat.gameObject);
            history.textLabel = history.gameObject.AddComponent<UILabel>();
            // A hundred visible lines leave room for both the sent and the received message in the
            // label.
            history.visibleLines = 100;
            history.gameObject.AddComponent<ChatHistoryView>();
            hub.New<UILabel>("Tag", chat.gameObject).gameObject.AddComponent<ChatChannelTagView>();
            hub.container.Inject(new SceneCompositionRoot()).ReceiveGameObject(chat.gameObject);
            chat.transform.SetParent(hub.root.transform, false);
            hub.Inject();
            // RunStartup joins the channels through chat 11 and 12 before any text is typed.
            TaskRunner.Instance.Run(hub.container.Build<SocialChatPresenter>().RunStartup());
            hub.Frames();

            input.input.value = "hello";
            // Submitting the input sends the text to the current channel through chat 2.
            input.input.Submit();
            hub.Frames();
            OperationRequest sent = hub.server.Asked("chat", 2);
            Assert.Equal("general", sent.Parameters[(byte)ChatParameterCode.ChannelName]);
            Assert.Equal("hello", sent.Parameters[(byte)ChatParameterCode.Text]);
            // Send raises an event on the chat connection that the Server recorded. A
            // KeyNotFoundException follows if no request has come over that connection yet.
            hub.server.Send("chat", (byte)ChatEventCode.ChatMessage, Params(ChatParameterCode.Sender, "bob", ChatParameterCode.Text, "hi ann", ChatParameterCode.ChannelName, "general", ChatParameterCode.ChannelType, ChannelType.Public));
            hub.Frames();
            Assert.Contains("hello", history.textLabel.text);
            Assert.Contains("hi ann", history.textLabel.text);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // Accepting joins the party (operation 11), declining turns the invite down (operation 12).
    [Theory]
    [InlineData(ButtonType.AcceptPlatoonInvite, 11)]
    [InlineData(ButtonType.DeclinePlatoonInvite, 12)]
    public void APartyInviteThatArrivesShowsItsDialogAndAcceptingOrDecliningItGoesToTheServer(ButtonType button, byte code)
    {
        // Each data row pairs the answer button's type with the operation code it must send; the
        // dialog must close after either answer.
        using (Hub hub = new Hub())
        {
            hub.server.On("social", code, request => Params());
            Mothership.GUI.Party.PartyGUIView party = PartyOf(hub, button);
            PartyInvitationDialogView dialog = party.GetComponentInChildren<PartyInvitationDialogView>(true);

            // The invite event arrives on the social connection, with the inviter's name under
            // parameter 19.
            hub.server.Send("social", (byte)SocialServiceLayer.Photon.SocialEventCode.PlatoonInviteReceived, Params(19, "bob", 13, false, 14, 3));
            hub.Frames();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("bob", dialog.inviterNameLabel.text);

            // Answer is the ButtonTypeBroadcaster that PartyOf gave the type from the data row.
            UICamera.Notify(dialog.transform.Find("Answer").gameObject, "OnClick", null);
            hub.Frames();
            Assert.NotNull(hub.server.Asked("social", code));
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The party panel, built by its factory as the hub's is, with the invitation dialog whose
    // answer button is of the type given.
    static Mothership.GUI.Party.PartyGUIView PartyOf(Hub hub, ButtonType answer)
    {
        // The party panel is built as its factory builds the hub's one, with an invitation dialog,
        // a leave button and a member menu.
        hub.container.BindSelf<PartyGUIMediator>();
        hub.container.BindSelf<GameObjectPool>();
        hub.container.BindSelf<AvatarCatalogService>();
        // Observable<JoinSessionEvent> is served by EventDispatcher3 for the party's classes.
        hub.container.Bind<Svelto.Observer.Observable<JoinSessionEvent>>().AsSingle<EventDispatcher3>();
        hub.container.BindSelf<PlayerEventObserver>();
        Mothership.GUI.Party.PartyGUIView party = new GameObject("Party").AddComponent<Mothership.GUI.Party.PartyGUIView>();
        party.transform.SetParent(hub.root.transform, false);
        // The panel shows on the screen shown when it starts, as the hub's styles have it.
        party.styles = new[] { new Mothership.GUI.Party.PartyGUIStyle { context = hub.screens.GetCurrentScreen() } };
        // panelBounds is the parent that the invite tests put rows under, and the menu test also
        // uses it as the anchor for the member menu.
        party.panelBounds = hub.New<UIWidget>("Bounds", party.gameObject);
        PartyInvitationDialogView dialog = hub.New<PartyInvitationDialogView>("Invitation", party.gameObject);
        dialog.inviterNameLabel = hub.New<UILabel>("Name", dialog.gameObject);
        dialog.inviterAvatar = hub.New<UITexture>("Avatar", dialog.gameObject);
        hub.New<ButtonTypeBroadcaster>("Answer", dialog.gameObject).buttonType = answer;
        hub.New<ButtonTypeBroadcaster>("Leave", party.gameObject).buttonType = ButtonType.LeavePlatoon;
        // The dialog starts inactive, so the invite tests can tell that the event opened it.
        dialog.gameObject.SetActive(false);
        // The popup menu is the one that the member removal test opens through a
        // WidgetMenuBinding.
        Robocraft.GUI.GenericPopupMenuView menu = hub.New<Robocraft.GUI.GenericPopupMenuView>("Menu", party.gameObject);
        menu.popupItemTemplate = new GameObject("Item");
        menu.itemTable = hub.New<UITable>("Items", menu.gameObject);
        // The factory builds the panel first; Inject and Frames then set up and start its
        // behaviours.
        hub.container.Inject(new PartyGUIFactory()).ReceiveGameObject(party.gameObject);
        hub.Inject();
        hub.Frames();
        return party;
    }

    // The server's answers for the clan that ann leads, whose ranking the web server gives.
    static void AnnsClan(Hub hub)
    {
        // The single member "ann" is a hashtable keyed by hidden strings, with a name, numbers and
        // flags.
        Hashtable ann = new Hashtable { { StringLookup.Lookup(1458828877), "ann" }, { StringLookup.Lookup(1458829754), 1 }, { StringLookup.Lookup(1458747091), false }, { StringLookup.Lookup(1458746918), 0 }, { StringLookup.Lookup(1458829740), 2 }, { StringLookup.Lookup(1458829721), true }, { StringLookup.Lookup(1458829718), 0 } };
        // Social 33 answers with that member under 36 and the clan name under 31.
        hub.server.On("social", 33, request => Params(36, new[] { ann }, 51, 0f, 31, "annsclan", 32, string.Empty, 34, 0));
        hub.server.On("social", 18, request => Params());
        // Web 142 answers with two rankings, each giving "ann" the score 1000.
        hub.server.On("web", 142, request => Params(142, new Dictionary<string, double> { { "ann", 1000.0 } }, 143, new Dictionary<string, double> { { "ann", 1000.0 } }));
    }

    // The clan screen opened on the clan that ann leads, as the hub's start loads it.
    static Mothership.YourClanView AnnsClanScreen(Hub hub)
    {
        // The clan screen is opened on ann's clan after the clan has been loaded.
        AnnsClan(hub);
        // Social 43 gives the player's clan and social 39 gives no invitations, so loading leaves
        // the player in the clan.
        hub.server.On("social", 43, request => Params(31, "annsclan", 32, string.Empty, 34, 0));
        hub.server.On("social", 39, request => Params(42, new Dictionary<byte, object>[0]));
        ClanScreen screen = ClanScreenOf(hub);
        TaskRunner.Instance.Run(hub.container.Build<ClanScreenPresenter>().LoadClanRoutine());
        hub.Frames();
        new Svelto.SignalChain.SignalChain(hub.root.transform).DeepBroadcast(new Mothership.SocialMessage(Mothership.SocialMessageType.MaximizeClanScreen, string.Empty, null));
        hub.Frames();
        // GetComponentInChildren without includeInactive returns null unless loading the clan made
        // the clan view active.
        return screen.GetComponentInChildren<Mothership.YourClanView>();
    }

    // The leader renames the clan from its name's field (operation 42, the new name under 44).
    [Fact]
    public void TheLeaderRenamesTheClanFromItsNameField()
    {
        // The leader's rename is sent as social 42, with the old name under 31 and the new one
        // under 44.
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 42, request => Params());
            Mothership.YourClanView yours = AnnsClanScreen(hub);
            // The name field is the Part that ClanScreenOf made under a hidden name.
            UIInput name = yours.transform.Find(StringLookup.Lookup(1458713467)).GetComponent<UIInput>();
            name.value = "annsnewclan";
            name.Submit();
            hub.Frames();
            Assert.Equal("annsclan", hub.server.Asked("social", 42).Parameters[31]);
            Assert.Equal("annsnewclan", hub.server.Asked("social", 42).Parameters[44]);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The leader's invite button opens the invite window, which invites the player named there
    // (operation 35).
    [Fact]
    public void TheLeaderInvitesAPlayerToTheClanFromItsInviteWindow()
    {
        using (Hub hub = new Hub())
        {
            string bob = "bob" + StringLookup.Lookup(1458707497);
            hub.server.On("social", 35, request => Params());
            Mothership.YourClanView yours = AnnsClanScreen(hub);
            UICamera.Notify(yours.inviteButton, "OnClick", null);
            // ClanInvitation is the view that ClanScreenOf built; the invite button has to make it
            // active in the hierarchy.
            Transform window = yours.transform.Find("ClanInvitation");
            Assert.True(window.gameObject.activeInHierarchy);
            // The Name and Invite lookups find "(Clone)" copies, which the invitation view's
            // initializer made from the parts.
            window.Find("Name(Clone)").GetComponent<UIInput>().value = bob;
            UICamera.Notify(window.Find("Invite(Clone)").gameObject, "OnClick", null);
            hub.Frames();
            Assert.Equal(bob, hub.server.Asked("social", 35).Parameters[1]);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // The clan screen, built by its factory from the prefabs of its sections as the hub's are.
    static ClanScreen ClanScreenOf(Hub hub)
    {
        // GUI and chat bindings come first, then the presenters the clan screen needs, then its
        // sections.
        hub.BindGui();
        hub.BindChat();
        hub.container.BindSelf<ClanScreenPresenter>();
        hub.container.BindSelf<ErrorLabelPresenter>();
        hub.container.BindSelf<ClanSearchViewBinder>();
        hub.container.BindSelf<ViewRegistryInitializer>();
        // Prefab registers an inactive GameObject with the factory under the name given here.
        Mothership.CreateClanView create = hub.Prefab<Mothership.CreateClanView>("ClanEditEmblemView");
        Robocraft.GUI.GenericTextLabelComponentView error = hub.New<Robocraft.GUI.GenericTextLabelComponentView>("Error", create.gameObject);
        error.label = error.gameObject.AddComponent<UILabel>();
        // errorLabel is a non-public instance field, so it is set by reflection with matching
        // binding flags.
        typeof(Mothership.CreateClanView).GetField("errorLabel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(create, error.gameObject);
        // The Name input dispatches CreateClanNameChanged when it changes, and the Create button
        // dispatches CreateClanButtonClicked when clicked.
        hub.New<UIInput>("Name", create.gameObject).gameObject.AddComponent<Mothership.DispatchClanMessageOnChange>().messageType = Mothership.SocialMessageType.CreateClanNameChanged;
        hub.New<Mothership.DispatchClanMessageOnClick>("Create", create.gameObject).messageType = Mothership.SocialMessageType.CreateClanButtonClicked;
        Mothership.YourClanView yours = hub.Prefab<Mothership.YourClanView>("ClanBackgroundEmblemEditView");
        yours.gameObject.AddComponent<YourClanEditingView>();
        yours.leaveButton = hub.New<UIButton>("Leave", yours.gameObject).gameObject;
        yours.joinButton = hub.New<UIButton>("Join", yours.gameObject).gameObject;
        yours.inviteButton = hub.New<UIButton>("Invite", yours.gameObject).gameObject;
        yours.playerListItemTemplate = hub.New<Row>("Member", yours.gameObject).gameObject;
        yours.playerListHeaderItemTemplate = hub.New<Row>("Role", yours.gameObject).gameObject;
        hub.New<Robocraft.GUI.ClanPlayersListComponentView>("Members", yours.gameObject).lessThanTenMembersNotice = new GameObject("Notice");
        // The name field carries a binder whose factory type is NamedComponentInstaller, so that
        // it can be found by its hidden name.
        Part<UIInput, Robocraft.GUI.GenericTextEntryComponentView>(hub, yours, StringLookup.Lookup(1458713467), "textEntry").AddComponent<GuiElementFactoryBinder>().factoryType = typeof(NamedComponentInstaller);
        Mothership.GUI.Clan.ClanInvitationView invite = hub.New<Mothership.GUI.Clan.ClanInvitationView>("ClanInvitation", yours.gameObject);
        invite.inviteClanButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, invite, "Invite", "button");
        invite.closeClanInvitationButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, invite, "Close", "button");
        invite.dismissSuccesfulPopupButton = Part<UIButton, Robocraft.GUI.GenericButtonComponentView>(hub, invite, "Dismiss", "button");
        invite.playerNameTextField = Part<UIInput, Robocraft.GUI.GenericTextEntryComponentView>(hub, invite, "Name", "textEntry");
        invite.errorLabel = Part<UILabel, Robocraft.GUI.GenericTextLabelComponentView>(hub, invite, "Error", "label");
        // The invitation view's initializer runs through its binder and builds copies of the parts
        // assigned above.
        invite.gameObject.AddComponent<GuiElementFactoryBinder>().factoryType = typeof(ClanInvitationViewInitializer);
        Mothership.SearchClansView search = hub.Prefab<Mothership.SearchClansView>("ClanLayer1EmblemEditView");
        Robocraft.GUI.ClanSearchListComponentView clans = hub.New<Robocraft.GUI.ClanSearchListComponentView>("List", search.gameObject);
        clans.loadMoreButton = new GameObject("LoadMore");
        clans.listContainer = clans.transform;
        search.clanListItemTemplate = hub.New<Row>("Row", search.gameObject).gameObject;
        Part<UIInput, Robocraft.GUI.GenericTextEntryComponentView>(hub, search, StringLookup.Lookup(1458713479), "textEntry").AddComponent<GuiElementFactoryBinder>().factoryType = typeof(NamedComponentInstaller);
        hub.New<UIButton>(StringLookup.Lookup(1458713499), search.gameObject).gameObject.AddComponent<GuiElementFactoryBinder>().factoryType = typeof(NamedComponentInstaller);
        Mothership.ClanInvitesView invites = hub.Prefab<Mothership.ClanInvitesView>("ClanPreviewEmblemView");
        // One widget serves as both the invite list's template and its container.
        invites.InviteesListTemplate = invites.InviteesListContainerArea = hub.New<UIWidget>("List", invites.gameObject).gameObject;
        invites.InviteesListItemTemplate = hub.New<Row>("Invite", invites.gameObject).gameObject;
        invites.InviteesListHeaderItemTemplate = hub.New<Row>("Header", invites.gameObject).gameObject;
        invites.DeclineAllButtonTemplate = hub.New<UIButton>("DeclineAll", invites.gameObject).gameObject;
        ClanScreen screen = hub.New<ClanScreen>("ClanScreen", hub.root);
        // The tab objects and both layouts are shared, and the clan container is the main panel.
        screen.tabs = screen.singleTabHeader = new GameObject("Tabs");
        screen.maximizedLayout = screen.minimizedLayout = screen.gameObject;
        screen.ClanMainContainer = screen.mainPanel = new GameObject("Panel");
        screen.mainPanel.transform.SetParent(screen.transform, false);
        // The main panel starts inactive, and the maximize message is what shows it.
        screen.mainPanel.SetActive(false);
        screen.tabLabels = new[] { hub.New<UILabel>("Tab1", screen.gameObject), hub.New<UILabel>("Tab2", screen.gameObject) };
        screen.tabHighlights = new[] { screen.tabLabels[0].gameObject, screen.tabLabels[1].gameObject };
        hub.Inject();
        // ViewRegistryInitializer is built before the factory builds the screen.
        hub.container.Build<ViewRegistryInitializer>();
        hub.container.Inject(new ClanScreenFactory()).ReceiveGameObject(screen.gameObject);
        return screen;
    }

    // A player's row of the invite list sends its name up to the party panel, which checks that the
    // player can be invited (operation 59) and invites them (operation 10).
    [Fact]
    public void APlayerInvitedFromTheInviteListIsCheckedAndInvitedToTheParty()
    {
        // Social 59 checks the player and is answered 0 under 66; the invite itself then goes out
        // as social 10.
        using (Hub hub = new Hub())
        {
            string bob = "bob" + StringLookup.Lookup(1458707497);
            hub.server.On("social", 59, request => Params(66, 0));
            hub.server.On("social", 10, request => Params());
            hub.BindChat();
            Mothership.GUI.Party.PartyGUIView party = PartyOf(hub, ButtonType.AcceptPlatoonInvite);

            GameObject row = hub.New<UIWidget>("Row", party.transform.Find("Bounds").gameObject).gameObject;
            // The signal bubbles from a row under the panel's bounds up to the PartyGUIView,
            // carrying the player's name.
            new Svelto.SignalChain.BubbleSignal<Mothership.GUI.Party.PartyGUIView>(row.transform).Dispatch(new ReferenceStringPair(bob));
            hub.Frames();
            // Parameter 65 of the check and parameter 1 of the invite both hold the name that was
            // sent up.
            Assert.Equal(bob, hub.server.Asked("social", 59).Parameters[65]);
            Assert.Equal(bob, hub.server.Asked("social", 10).Parameters[1]);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A player whose check says they can't be invited (Rejected) isn't invited, and the loading
    // screen shown for the invite goes.
    [Fact]
    public void APlayerWhoseInviteCheckIsRejectedIsNotInvitedAndTheLoadingScreenGoes()
    {
        using (Hub hub = new Hub())
        {
            string bob = "bob" + StringLookup.Lookup(1458707497);
            // The check answers Rejected under parameter 66, which stops the invite from going
            // out.
            hub.server.On("social", 59, request => Params(66, (int)JoinResultCode.Rejected));
            hub.server.On("social", 10, request => Params());
            hub.BindChat();
            Mothership.GUI.Party.PartyGUIView party = PartyOf(hub, ButtonType.AcceptPlatoonInvite);

            GameObject row = hub.New<UIWidget>("Row", party.transform.Find("Bounds").gameObject).gameObject;
            new Svelto.SignalChain.BubbleSignal<Mothership.GUI.Party.PartyGUIView>(row.transform).Dispatch(new ReferenceStringPair(bob));
            hub.Frames();
            Assert.Equal(bob, hub.server.Asked("social", 59).Parameters[65]);
            Assert.Null(hub.server.Asked("social", 10));
            // Shortcuts are not disabled once the loading screen has gone.
            Assert.False(hub.screens.AreShortCutsDisabled());
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A row of the invite list whose entry is a clan member shows that member's own avatar, here
    // its preset from the catalogue.
    [Fact]
    public void AnInviteRowOfAClanMemberShowsThatMembersPresetAvatar()
    {
        // An invite row that shows a clan member must display that member's preset avatar from the
        // catalogue.
        using (Hub hub = new Hub())
        {
            hub.container.BindSelf<AvatarCatalogService>();
            PresetAvatarMap presets = hub.container.Build<AvatarCatalogService>().GetPresetAvatarMap();
            foreach (PresetAvatarMap.PresetAvatar preset in presets.presetAvatarMap)
                preset.Texture = new Texture2D(1, 1);
            Mothership.GUI.Party.InvitablePlayerItemView row = hub.New<Mothership.GUI.Party.InvitablePlayerItemView>("Player", hub.root);
            row.playerName = hub.New<UILabel>("Name", row.gameObject);
            row.playerAvatar = hub.New<UITexture>("Avatar", row.gameObject);
            row.inviteButton = hub.New<UIWidget>("Invite", row.gameObject).gameObject;
            InvitablePlayerPresenter presenter = hub.container.Inject(new InvitablePlayerPresenter());
            presenter.BindView(row);
            // The 5 in FlagCountMessage matches the preset index that the row is expected to show.
            ClanMemberEntry bob = new ClanMemberEntry("bob", ItemState2.Accepted, new FlagCountMessage(false, 5), ClanRole.Member, true, 0);
            // Entries gives this one sorting data to the presenter as its data source.
            presenter.SetDataSource(new Entries(new ClanMemberSortingData(bob, ClanRole.Member, false, 0)));

            // Refresh reads the entry from the data source and fills in the row's name and avatar.
            presenter.Refresh();
            Assert.Equal("bob", row.playerName.text);
            Assert.Same(presets.presetAvatarMap[5].Texture, row.playerAvatar.mainTexture);
        }
    }

    // A list of one entry, as a data source gives its rows.
    sealed class Entries : BrawlInfo
    {
        /// <summary>
        /// The single entry is returned for every index of every list.
        /// </summary>
        readonly object entry;

        public Entries(object entry) { this.entry = entry; }

        public int GetCount(int id) { return 1; }

        /// <summary>
        /// The entry is returned when it is a T; otherwise default(T) comes back, whatever id and
        /// index are.
        /// </summary>
        public T GetData<T>(int id, int index) { return entry is T ? (T)entry : default(T); }

        /// <summary>
        /// onComplete runs at once and onError is never called.
        /// </summary>
        public void Initialize(Action onComplete, Action<ServiceBehaviour> onError) { onComplete(); }

        /// <summary>
        /// The iterator ends at once, so a routine running it finishes on its first step.
        /// </summary>
        public System.Collections.IEnumerator Initialize() { yield break; }
    }

    // The party panel's leave button leaves the party (operation 13).
    [Fact]
    public void ThePartyPanelsLeaveButtonLeavesTheParty()
    {
        // Social 13 answers with empty parameters, and the leave button must send it.
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 13, request => Params());
            Mothership.GUI.Party.PartyGUIView party = PartyOf(hub, ButtonType.AcceptPlatoonInvite);
            UICamera.Notify(party.transform.Find("Leave").gameObject, "OnClick", null);
            hub.Frames();
            Assert.NotNull(hub.server.Asked("social", 13));
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    /// <summary>
    /// Broadcasting a WidgetMenuBinding for "bob" opens the party menu with RemoveFromParty.
    /// Clicking that item sends social 14 with the member's name under parameter 1.
    /// </summary>
    [Fact]
    public void ThePartyMenuOfAMemberRemovesTheMemberFromTheParty()
    {
        using (Hub hub = new Hub())
        {
            hub.server.On("social", 14, request => Params());
            Mothership.GUI.Party.PartyGUIView party = PartyOf(hub, ButtonType.AcceptPlatoonInvite);

            // The binding anchors the menu to the panel's bounds and names the member.
            new Svelto.SignalChain.SignalChain(party.transform).DeepBroadcast(new WidgetMenuBinding(party.panelBounds, "bob", PartyPopupMenuItems.RemoveFromParty));
            // The item sits under Menu/Items and is named by a hidden string.
            UICamera.Notify(party.transform.Find("Menu/Items/" + StringLookup.Lookup(1458715299)).gameObject, "OnClick", null);
            hub.Frames();
            Assert.Equal("bob", hub.server.Asked("social", 14).Parameters[1]);
            Assert.Equal(string.Empty, hub.exceptions);
        }
    }

    // A party roster that the server fails to give is reported as failed, and the roster kept
    // stays as it was.
    [Fact]
    public void APartyRosterThatTheServerFailsIsReportedAsFailedAndTheKeptOneStays()
    {
        // This test uses no Hub, so it sets the user and the roster cache itself.
        Authentication.User.Initialize("ann", null, "session", false, null);
        // kept is the cached roster, which must still be the same object after the failure.
        RosterList kept = SessionCache.serviceCache = new RosterList();
        ServiceBehaviour failure = null;
        PlatoonInfoRequest request = new PlatoonInfoRequest();
        ((IAnswerOnComplete<RosterList>)request).SetAnswer(new ServiceAnswer<RosterList>(roster => { }, behaviour => failure = behaviour));

        // A return code of -1 with no parameters is the failure handed to the request.
        request.HandleResponse(new OperationResponse { ReturnCode = -1, Parameters = new Dictionary<byte, object>() });
        // The error callback captured a ServiceBehaviour, which shows that the failure was
        // reported.
        Assert.NotNull(failure);
        Assert.Same(kept, SessionCache.serviceCache);
    }

    // The friend shown in the friend list's row.
    static Friend Listed(FriendScreen screen)
    {
        // Rows without a FriendEntry are skipped, and null is returned when no row lists a friend.
        foreach (Row row in screen.GetComponentsInChildren<Row>())
            if (row.entry is FriendEntry)
                return ((FriendEntry)row.entry).friend;
        return null;
    }

    // A row of a list, as the scene's rows show their entry.
    sealed class Row : MonoBehaviour, Robocraft.GUI.IGenericListEntryView
    {
        /// <summary>
        /// The template rows keep null here until the list gives them data.
        /// </summary>
        public object entry;

        /// <summary>
        /// Every update replaces the entry, so the row keeps only the latest data.
        /// </summary>
        public void UpdateData(object newEntryData) { entry = newEntryData; }

        /// <summary>
        /// Default clears the entry back to null.
        /// </summary>
        public void Default() { entry = null; }
    }

    /// <summary>
    /// Turns alternating key and value arguments into a parameter table; Params(130, false, 129, 2)
    /// gives {130: false, 129: 2}. Keys go through Convert.ToByte, so ints, bytes and enums all
    /// work, while a key above 255 throws. With an odd count, pairs[i + 1] throws, and a repeated
    /// key keeps its last value.
    /// </summary>
    static Dictionary<byte, object> Params(params object[] pairs)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        for (int i = 0; i < pairs.Length; i += 2)
            parameters[Convert.ToByte(pairs[i])] = pairs[i + 1];
        return parameters;
    }

    // The services of the hub that the social screens share, bound as the hub binds them, on the
    // connections of this process to the test's server.
    sealed class Hub : IDisposable, IUnityContextHierarchyChangedListener
    {
        /// <summary>
        /// The Server is created with the Hub and becomes PhotonServer.Current in the constructor.
        /// </summary>
        public readonly Server server = new Server();
        public readonly ContextNotifier notifier = new ContextNotifier();
        public readonly IContainer container;
        public readonly GuiScreenManager2 screens = new GuiScreenManager2();
        /// <summary>
        /// root is the parent of every view that the tests build, and Inject and Dispose work on
        /// it.
        /// </summary>
        public readonly GameObject root = new GameObject("Hub");
        public readonly GameObjectFactory prefabs;
        /// <summary>
        /// OnLog appends each logged exception's message and stack trace here.
        /// </summary>
        public string exceptions = string.Empty;
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the server that was
        /// current before it is swapped, and Dispose restores it.
        /// </summary>
        readonly PhotonServer previous = PhotonServer.Current;

        public Hub()
        {
            PhotonServer.Current = server;
            // Subscribing to the log collects exceptions from any code that runs during the test,
            // until Dispose unsubscribes.
            Application.logMessageReceived += OnLog;
            // The player is in no custom game; the answer is kept for the session, as the first one is.
            server.On("web", 144, request => Params(168, (int)Services.Web.Photon.CustomGameSessionRetrieveResponse.UserNotInAnySession));
            ((CustomGameSessionRequest)new RetrieveCustomGameSessionRequest()).ClearCache();
            // Static state is reset so that no test sees friends, a clan, blocked names or a
            // region left behind by another test.
            GlobalState.PendingRegion = null;
            GlobalState.FlagCounts = null;
            GlobalState.BlockedNames = null;
            Authentication.User.Initialize("ann", null, "token", false, null);
            SessionCache.friends = null;
            SessionCache.currentClan = null;
            SessionCache.lookupByKey = null;
            // The container reports context events through notifier, and Inject later signals
            // through it that the framework has started.
            container = new ContextContainer(notifier);
            // The factory is given the Hub, so behaviours that it adds are reported to the Hub's
            // listener methods and injected there.
            prefabs = new GameObjectFactory(this);
            container.Bind<IContextNotifer>().AsInstance(notifier);
            container.Bind<IGameObjectFactory>().AsInstance(prefabs);
            container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
            container.Bind<GuiScreenService>().AsInstance(screens);
            container.Bind<ScreenNavigator>().AsInstance(screens);
            container.BindSelf<HudVisibilityService>();
            container.Bind<IModeSwitcher>().AsSingle<CursorModeController>();
            container.Bind<WorldSwitchNotifier>().AsSingle<WorldSwitchController>();
            container.BindSelf<LoadingScreenController>();
            container.Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
            container.Bind<IServiceRequestFactory>().AsSingle<RelationsRequestFactory>();
            container.Bind<ChatPreferences>().AsSingle<GameServiceRequestFactory>();
            // The chat provider is a chain of objects built in one expression and bound as a
            // single instance.
            container.Bind<ChatServiceProvider>().AsInstance(new WrappedRequestFactory(new SocialEventListener(new DependencyBindings())));
            BrawlStateObservable avatars = new BrawlStateObservable();
            container.Bind<BrawlStateObservable>().AsInstance(avatars);
            container.Bind<AvatarObserverHub>().AsInstance(new AvatarObserverHub(avatars));
            container.BindSelf<ImageLoader>();
            // The loading screen is built under root and registered with the factory under a
            // hidden name.
            GenericLoadingScreen loading = New<GenericLoadingScreen>("Loading", root);
            loading.label = New<UILabel>("Label", loading.gameObject);
            loading.background = New<UIWidget>("Background", loading.gameObject);
            prefabs.RegisterPrefab(loading.gameObject, StringLookup.Lookup(1458754814), null);
        }

        /// <summary>
        /// GUI factories and the object pool, needed by the screens that build lists and parts.
        /// </summary>
        public void BindGui()
        {
            container.Bind<IMonoBehaviourFactory>().AsInstance(new MonoBehaviourFactory(this));
            container.Bind<GuiComponentFactory>().AsSingle<GuiComponentFactory2>();
            container.Bind<ComponentBuilder>().AsSingle<GenericListEntryFactory>();
            container.BindSelf<GameObjectPool>();
        }

        // The chat of the hub's screens, on the chat connection.
        public void BindChat()
        {
            // SocialChatPresenter is served by BattleEngine, and FriendsPresenterBase by
            // MessageHandler.
            container.Bind<SocialChatPresenter>().AsSingle<BattleEngine>();
            container.BindSelf<ChatChannelCollection>();
            container.BindSelf<ApplicationContextProvider>();
            container.BindSelf<ChatService>();
            container.BindSelf<CommandRouter>();
            container.Bind<FriendsPresenterBase>().AsSingle<MessageHandler>();
            container.Bind<ChatEventBus>().AsInstance(new CimStrategyProvider(new ChatEventObserver(new GameBindings())));
            container.Bind<ClanMessageSource>().AsInstance(new MatchRulesFactory(new WebServicesEventObserver(new WebServicesEventBindings())));
            container.BindSelf<TrieTextFilter>();
            container.BindSelf<GameDataLoader>();
            container.BindSelf<EnabledState>();
            container.BindSelf<AudioEventPoster>();
            // The chat colours asset is registered under a hidden name with a callback that does
            // nothing.
            EngineHost.RegisterAsset<ChatColours>(StringLookup.Lookup(1458746855), colours => { });
        }

        // A part of the hub that the factory builds by name.
        public T Prefab<T>(string name) where T : Component
        {
            // The prefab stays inactive, so its components do not start while it serves as a
            // template.
            GameObject prefab = new GameObject(name);
            prefab.SetActive(false);
            prefabs.RegisterPrefab(prefab, name, null);
            return prefab.AddComponent<T>();
        }

        /// <summary>
        /// Creates a named child GameObject with the component; false keeps the child's local
        /// transform rather than its world position.
        /// </summary>
        public T New<T>(string name, GameObject parent) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        // The hub's context injects the behaviours of its scene when it starts.
        public void Inject()
        {
            // includeInactive true reaches the views that start hidden as well. The framework
            // notification comes only after all of them have been injected.
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                container.Inject(behaviour);
            notifier.NotifyFrameworkInitialized();
        }

        /// <summary>
        /// Twenty engine frames are run, so an action whose requests and answers need more frames
        /// than that will not have finished by the time of the asserts.
        /// </summary>
        public void Frames()
        {
            for (int i = 0; i < 20; i++)
                EngineHost.RunFrame();
        }

        /// <summary>
        /// Behaviours that factories add after Inject are injected here as soon as they are added.
        /// </summary>
        void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour behaviour)
        {
            container.Inject(behaviour);
        }

        void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour behaviour)
        {
        }

        /// <summary>
        /// Only messages of type Exception are kept, appended without a separator.
        /// </summary>
        void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
                exceptions += message + stackTrace;
        }

        /// <summary>
        /// The event buses and shared state are reset first, and the frames then let the reset
        /// settle before root is destroyed.
        /// </summary>
        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            ((ChatService2)GlobalEventBus.Instance().Registry()).Reset();
            ((ChatService2)SharedServices.GetInstance().GetService()).Reset();
            SharedState.ResetAll();
            Frames();
            // Unity defers Destroy until the end of the frame.
            UnityEngine.Object.Destroy(root);
            // The server that was current when the Hub was created is restored, along with the
            // flag counts and the user's authentication status.
            PhotonServer.Current = previous;
            GlobalState.FlagCounts = null;
            Authentication.User.ClearAuthenticationStatus();
        }
    }

    // The game's servers as the social jobs meet them: the web and social connections open as the
    // real ones do, and each operation is answered by the answer the test gave for it, which may
    // send events; every request is kept.
    sealed class Server : PhotonServer
    {
        /// <summary>
        /// Answers are keyed by connection name joined with the operation code, so "social" and 6
        /// give "social6".
        /// </summary>
        readonly Dictionary<string, Func<OperationRequest, Dictionary<byte, object>>> answers = new Dictionary<string, Func<OperationRequest, Dictionary<byte, object>>>();
        /// <summary>
        /// Only the last request under each key is kept.
        /// </summary>
        readonly Dictionary<string, OperationRequest> asked = new Dictionary<string, OperationRequest>();
        /// <summary>
        /// connections maps each connection name to the connection last seen under it, and Send
        /// uses it to raise events.
        /// </summary>
        public readonly Dictionary<string, PhotonServerConnection> connections = new Dictionary<string, PhotonServerConnection>();

        /// <summary>
        /// Registering a second answer under the same key replaces the first one.
        /// </summary>
        public void On(string server, byte code, Func<OperationRequest, Dictionary<byte, object>> answer)
        {
            answers[server + code] = answer;
        }

        /// <summary>
        /// Returns null when no request has been recorded for the key.
        /// </summary>
        public OperationRequest Asked(string server, byte code)
        {
            OperationRequest request;
            asked.TryGetValue(server + code, out request);
            return request;
        }

        /// <summary>
        /// The first 160 or 18 request on a connection without state names it "web" or "single
        /// player" and answers with a base64 string under parameter 12. Later requests use "chat"
        /// for the Chat application, otherwise the connection's state, or "social" when it has
        /// none. Authentication codes get an empty answer and are not recorded, and unregistered
        /// operations go to the base class. For example, once 160 has named a connection "web", its
        /// 111 request is recorded and answered under "web111".
        /// </summary>
        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            OperationResponse response = new OperationResponse { OperationCode = request.OperationCode, Parameters = new Dictionary<byte, object>() };
            if (connection.State == null && (request.OperationCode == 160 || request.OperationCode == 18))
            {
                connection.State = request.OperationCode == 160 ? "web" : "single player";
                response.Parameters[12] = Convert.ToBase64String(new byte[] { 1, 2, 3 });
                return response;
            }
            string server = connection.ApplicationName == "Chat" ? "chat" : (string)connection.State ?? "social";
            connections[server] = connection;
            if (request.OperationCode == ChatService2.AuthenticateCode || request.OperationCode == 161)
                return response;
            Func<OperationRequest, Dictionary<byte, object>> answer;
            if (!answers.TryGetValue(server + request.OperationCode, out answer))
                return base.OnOperationRequest(connection, request);
            asked[server + request.OperationCode] = request;
            response.Parameters = answer(request);
            return response;
        }

        /// <summary>
        /// The event goes out on the last connection recorded under that name, with the code and
        /// parameters given.
        /// </summary>
        public void Send(string server, byte code, Dictionary<byte, object> parameters)
        {
            connections[server].SendEvent(new EventData { Code = code, Parameters = parameters });
        }
    }
}
