// The start's social part: the actions that the social jobs need beside typing and clicking, and
// the hub's social views.
//   submit OBJECT: the Return key in the input OBJECT (UIInput.Submit, which runs onSubmit)
//   as NAME [social|chat [CODE [KEY VALUE]...]]: the other player NAME, signed in at the game servers'
//     stand-in on a connection of its own, sends operation CODE (a VALUE that is a number goes as
//     an int, any other as a string); the answer, and the events that NAME heard since its last
//     action, are printed. With no CODE only the events are printed.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

internal static partial class Program
{
	static readonly Dictionary<string, PhotonPeer> others = new Dictionary<string, PhotonPeer>();

	/// <summary>
	/// The social GUI's views beside the chat window and the friend screen that the hub's scene
	/// builds, each part marked with the factory that the social GUI's binder hands it to: the chat
	/// history's label; the social bar's title buttons; the friend screen's list, with its rows,
	/// the add friend window and the friend's menu; the party panel, with the invitation, the
	/// members' icons, the player's own avatar, the leave button and the party's menu; and, in the
	/// hub's GUI, the avatar selection screen.
	/// </summary>
	static void BuildSocialViews(GameObject gui, GameObject social, GameObject chatWindow)
	{
		GameObject history = chatWindow.transform.Find("History").gameObject;
		Fill(history.GetComponent<BetterUITextList>(), "textLabel", Add("Text", history, typeof(UILabel)).GetComponent<UILabel>());

		foreach (string title in new[] { "#SocialGUI_FriendsSectionTitle.SMALL", "#SocialGUI_ClanSectionTitle.SMALL" })
			Binder(Add(title, social, typeof(UIButton), typeof(BoxCollider)), typeof(NamedComponentInstaller));

		// The friend screen: the list, whose rows and headers are built from templates kept hidden,
		// and the add friend window, whose parts the installer builds beside their templates.
		GameObject friends = social.transform.Find("Friends").gameObject;
		Binder(friends, typeof(FriendScreenFactory));
		GameObject list = Add("List", friends.GetComponent<FriendScreen>().mainPanel, typeof(Mothership.FriendListView));
		GameObject templates = Add("Templates", list);
		templates.SetActive(false);
		Fill(list.GetComponent<Mothership.FriendListView>(),
			"FriendListTemplate", Add("FriendList", templates),
			"FriendListItemTemplate", Row("Friend", templates, "#1458711317", "#1458711300", "#1458711414", "#1458710519"),
			"FriendListHeaderItemTemplate", Row("Header", templates),
			"FriendListContainerArea", Add("Area", list, typeof(UIWidget)),
			"AddFriendButton", Add("AddFriendButton", templates, typeof(UIButton), typeof(BoxCollider)));
		GameObject addFriend = Add("AddFriend", list, typeof(AddFriendView));
		Buttons(addFriend, "inviteFriendButton", "closeFriendInvitationButton", "dismissButton");
		Labels(addFriend, "errorLabel");
		TextEntry(addFriend, "playerNameTextField");
		Binder(addFriend, typeof(AddFriendViewInstaller));
		Menu("FriendMenu", social, Robocraft.GUI.PopupMenuType.Friend, "#1458706014", "#1458706878");
		// The UI's camera, through which the friend's menu is placed where it was clicked.
		Add("UICamera", gui, typeof(Camera), typeof(UICamera));

		// The party panel, shown on the garage's screen.
		GameObject party = Add("Party", social, typeof(Mothership.GUI.Party.PartyGUIView));
		Fill(party.GetComponent<Mothership.GUI.Party.PartyGUIView>(),
			"styles", new[] { new Mothership.GUI.Party.PartyGUIStyle { context = GuiScreens.Garage, allowMouseInteraction = true } },
			"panelBounds", Add("Bounds", party, typeof(UIWidget)).GetComponent<UIWidget>(),
			"inviteDropDownArea", Add("InviteArea", party, typeof(UIWidget)).GetComponent<UIWidget>());
		Binder(party, typeof(PartyGUIFactory));
		InvitationDialog(party);
		for (int i = 0; i < 4; i++)
		{
			GameObject icon = Add("Member" + i, party, typeof(Mothership.GUI.Party.PartyMemberIconView), typeof(UIWidget), typeof(BoxCollider));
			Fill(icon.GetComponent<Mothership.GUI.Party.PartyMemberIconView>(),
				"index", i,
				"button", icon.GetComponent<UIWidget>(),
				"nameLabel", Add("Name", icon, typeof(UILabel)).GetComponent<UILabel>(),
				"avatar", Add("Avatar", icon, typeof(UITexture)).GetComponent<UITexture>(),
				"leaderCrown", Add("Leader", icon));
		}
		GameObject avatar = Add("Avatar", party, typeof(AvatarViewLocalPlayer));
		Fill(avatar.GetComponent<AvatarViewLocalPlayer>(),
			"Texture", Add("Texture", avatar, typeof(UITexture)).GetComponent<UITexture>(),
			"PartyLeaderCrown", Add("Leader", avatar, typeof(UISprite)).GetComponent<UISprite>(),
			"GreenTick", Add("Ready", avatar, typeof(UISprite)).GetComponent<UISprite>());
		Add("ChangeAvatar", avatar, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.ShowAPanel;
		GameObject own = Add("OwnMenu", avatar, typeof(Mothership.GUI.Party.PartyMemberClickForwarder), typeof(UIWidget), typeof(BoxCollider));
		Fill(own.GetComponent<Mothership.GUI.Party.PartyMemberClickForwarder>(), "button", own.GetComponent<UIWidget>());
		Add("Leave", party, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.LeavePlatoon;
		Menu("PartyMenu", party, Robocraft.GUI.PopupMenuType.Party);

		// The avatar selection screen: a button for each preset, and the upload's file browser.
		GameObject selection = Add("AvatarSelection", gui, typeof(AvatarSelectionView));
		for (int i = 0; i < 4; i++)
			Add("Preset" + i, selection, typeof(AvatarSelectionView.PresetButton), typeof(BoxCollider)).GetComponent<AvatarSelectionView.PresetButton>().index = i;
		foreach (ButtonType button in new[] { ButtonType.Upload, ButtonType.SelectCustomAvatar, ButtonType.Close })
			Add(button.ToString(), selection, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = button;
		FileBrowser browser = View("FileBrowser", selection, typeof(FileBrowser)).GetComponent<FileBrowser>();
		browser.panel.SetActive(false);
		Fill(selection.GetComponent<AvatarSelectionView>(), "fileBrowser", browser);
		selection.SetActive(false);
		BuildClanViews(gui, social);
	}

	/// <summary>
	/// The clan screen, whose sections its factory builds from the prefabs that a holder registers:
	/// creation, with the name, the avatar's upload and its file browser, the create button and the
	/// error label; the clan shown, with its buttons, its members' list (rows and role headers), the
	/// name's entry and the invite window; the search, with its text entry, button and list; and
	/// the invitations, with their list's templates and the decline-all button.
	/// </summary>
	static void BuildClanViews(GameObject gui, GameObject social)
	{
		GameObject clan = View("Clan", social, typeof(ClanScreen));
		ClanScreen screen = clan.GetComponent<ClanScreen>();
		screen.ClanMainContainer = screen.mainPanel;
		screen.tabLabels = new[] { ClanButton("Tab0", clan, Mothership.SocialMessageType.SelectTab1).AddComponent<UILabel>(), ClanButton("Tab1", clan, Mothership.SocialMessageType.SelectTab2).AddComponent<UILabel>() };
		ClanButton("Back", screen.singleTabHeader, Mothership.SocialMessageType.SingleTabOnTopBackClicked);
		screen.tabHighlights = new[] { Add("Highlight0", clan), Add("Highlight1", clan) };
		screen.mainPanel.SetActive(false);
		Binder(clan, typeof(ClanScreenFactory));

		GameObject create = Resources.Load<GameObject>("ClanEditEmblemView");
		create.AddComponent<Mothership.CreateClanView>();
		Labels(create, "errorLabel");
		Add("Name", create, typeof(UIInput)).AddComponent<Mothership.DispatchClanMessageOnChange>().messageType = Mothership.SocialMessageType.CreateClanNameChanged;
		ClanButton("Create", create, Mothership.SocialMessageType.CreateClanButtonClicked);
		GameObject avatar = View("Avatar", create, typeof(FileBrowser));
		avatar.GetComponent<FileBrowser>().panel.SetActive(false);
		Fill(avatar.AddComponent<Mothership.GUI.Clan.UploadAvatarView>(), "avatarPreview", Add("Preview", avatar, typeof(UITexture)).GetComponent<UITexture>());
		ClanButton("UploadAvatar", avatar, Mothership.SocialMessageType.CreateClanUploadAvatarClicked);

		GameObject yours = Resources.Load<GameObject>("ClanBackgroundEmblemEditView");
		yours.AddComponent<Mothership.YourClanView>();
		yours.AddComponent<YourClanEditingView>();
		Fill(yours.GetComponent<Mothership.YourClanView>(),
			"leaveButton", Add("LeaveClan", yours, typeof(UIButton), typeof(BoxCollider)),
			"joinButton", Add("JoinClan", yours, typeof(UIButton), typeof(BoxCollider)),
			"inviteButton", Add("InviteToClan", yours, typeof(UIButton), typeof(BoxCollider)),
			"playerListItemTemplate", Row("Member", yours),
			"playerListHeaderItemTemplate", Row("Role", yours));
		yours.GetComponent<Mothership.YourClanView>().playerListItemTemplate.SetActive(false);
		yours.GetComponent<Mothership.YourClanView>().playerListHeaderItemTemplate.SetActive(false);
		View("Members", yours, typeof(Robocraft.GUI.ClanPlayersListComponentView));
		GameObject clanName = Add(StringLookup.Lookup(1458713467), yours, typeof(UIInput), typeof(Robocraft.GUI.GenericTextEntryComponentView));
		Fill(clanName.GetComponent<Robocraft.GUI.GenericTextEntryComponentView>(), "textEntry", clanName.GetComponent<UIInput>());
		Binder(clanName, typeof(NamedComponentInstaller));
		GameObject invite = Add("ClanInvitation", yours, typeof(Mothership.GUI.Clan.ClanInvitationView));
		Buttons(invite, "inviteClanButton", "closeClanInvitationButton", "dismissSuccesfulPopupButton");
		Labels(invite, "errorLabel");
		TextEntry(invite, "playerNameTextField");
		Binder(invite, typeof(ClanInvitationViewInitializer));

		GameObject search = Resources.Load<GameObject>("ClanLayer1EmblemEditView");
		search.AddComponent<Mothership.SearchClansView>();
		View("ClanList", search, typeof(Robocraft.GUI.ClanSearchListComponentView));
		GameObject rowTemplate = Row("Clan", search, "Open");
		rowTemplate.SetActive(false);
		Fill(search.GetComponent<Mothership.SearchClansView>(), "clanListItemTemplate", rowTemplate);
		GameObject searchText = Add(StringLookup.Lookup(1458713479), search, typeof(UIInput), typeof(Robocraft.GUI.GenericTextEntryComponentView));
		Fill(searchText.GetComponent<Robocraft.GUI.GenericTextEntryComponentView>(), "textEntry", searchText.GetComponent<UIInput>());
		Binder(searchText, typeof(NamedComponentInstaller));
		Binder(Add(StringLookup.Lookup(1458713499), search, typeof(UIButton), typeof(BoxCollider)), typeof(NamedComponentInstaller));

		GameObject invites = Resources.Load<GameObject>("ClanPreviewEmblemView");
		Fill(invites.AddComponent<Mothership.ClanInvitesView>(),
			"InviteesListTemplate", Add("Invitations", invites),
			"InviteesListItemTemplate", Row("Invitation", invites, "Accept"),
			"InviteesListHeaderItemTemplate", Row("Header", invites),
			"DeclineAllButtonTemplate", Add("DeclineAll", invites, typeof(UIButton), typeof(BoxCollider)),
			"InviteesListContainerArea", Add("Area", invites, typeof(UIWidget)));
		foreach (string template in new[] { "Invitations", "Invitation", "Header", "DeclineAll" })
			invites.transform.Find(template).gameObject.SetActive(false);
		Add("ClanPrefabs", gui, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = new[] { create, yours, search, invites };
	}

	/// <summary>
	/// A button that sends the clan message of the type up to the clan screen.
	/// </summary>
	static GameObject ClanButton(string name, GameObject parent, Mothership.SocialMessageType message)
	{
		GameObject button = Add(name, parent, typeof(BoxCollider));
		button.AddComponent<Mothership.DispatchClanMessageOnClick>().messageType = message;
		return button;
	}

	/// <summary>
	/// The scene's mark that the social GUI's binder hands the object to a new factory of the type.
	/// </summary>
	static void Binder(GameObject go, Type factory)
	{
		go.AddComponent<GuiElementFactoryBinder>().factoryType = factory;
	}

	/// <summary>
	/// A list's row, with its label and a button for each name given.
	/// </summary>
	static GameObject Row(string name, GameObject parent, params string[] buttons)
	{
		GameObject row = Add(name, parent, typeof(Robocraft.GUI.GenericListEntryView));
		Fill(row.GetComponent<Robocraft.GUI.GenericListEntryView>(), "label", Add("Text", row, typeof(UILabel)).GetComponent<UILabel>());
		foreach (string button in buttons)
			Add(button, row, typeof(UIButton), typeof(BoxCollider));
		return row;
	}

	/// <summary>
	/// A text entry for the view's field of that name, with the GUI component's view that its
	/// installer wires.
	/// </summary>
	static void TextEntry(GameObject view, string field)
	{
		GameObject go = Add(field, view, typeof(UIInput), typeof(Robocraft.GUI.GenericTextEntryComponentView));
		Fill(go.GetComponent<Robocraft.GUI.GenericTextEntryComponentView>(), "textEntry", go.GetComponent<UIInput>());
		Fill(view.GetComponents<MonoBehaviour>()[0], field, go);
	}

	/// <summary>
	/// A popup menu of the type, whose items are built from a hidden template, with a GUI button for
	/// each name given (a confirmation's answers); the party's panel wires its own menu.
	/// </summary>
	static void Menu(string name, GameObject parent, Robocraft.GUI.PopupMenuType type, params string[] buttons)
	{
		GameObject menu = Add(name, parent, typeof(Robocraft.GUI.GenericPopupMenuView));
		GameObject item = Add("Item", menu, typeof(BoxCollider));
		Add("Text", item, typeof(UILabel));
		item.SetActive(false);
		Fill(menu.GetComponent<Robocraft.GUI.GenericPopupMenuView>(),
			"popupMenuType", type,
			"popupItemTemplate", item,
			"itemTable", Add("Items", menu, typeof(UITable)).GetComponent<UITable>());
		foreach (string button in buttons)
			Binder(Add(button, menu, typeof(UIButton), typeof(BoxCollider)), typeof(NamedComponentInstaller));
		if (type != Robocraft.GUI.PopupMenuType.Party)
			Binder(menu, typeof(PopupMenuInstaller));
	}

	/// <summary>
	/// A party panel's invitation dialog (the platoon's or the custom game's): the inviter's name
	/// and avatar and the buttons that answer, hidden till an invitation comes.
	/// </summary>
	static void InvitationDialog(GameObject party)
	{
		GameObject invitation = Add("Invitation", party, typeof(PartyInvitationDialogView));
		Fill(invitation.GetComponent<PartyInvitationDialogView>(),
			"inviterNameLabel", Add("Inviter", invitation, typeof(UILabel)).GetComponent<UILabel>(),
			"inviterAvatar", Add("InviterAvatar", invitation, typeof(UITexture)).GetComponent<UITexture>());
		Add("Accept", invitation, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.AcceptPlatoonInvite;
		Add("Decline", invitation, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.DeclinePlatoonInvite;
		invitation.SetActive(false);
	}

	static int ActSocial(string[] words)
	{
		if (words[0] == "submit")
		{
			Find(words[1]).GetComponent<UIInput>().Submit();
			return 0;
		}
		string name = words[1];
		string[] parts = (words.Length > 2 ? words[2] : "social").Split(' ');
		bool chat = parts[0] == "chat", ws = parts[0] == "ws", lobby = parts[0] == "lobby";
		string key = name + " " + parts[0];
		PhotonPeer peer;
		if (!others.TryGetValue(key, out peer))
		{
			peer = new PhotonPeer(new OtherPlayer(name), ConnectionProtocol.Udp);
			peer.Connect(chat ? "Chat" : ws ? "RoboDevLobby" : lobby ? StringLookup.Lookup(1458749729) : StringLookup.Lookup(1458748980), chat ? "Chat" : ws ? "RoboDevAuthentication" : lobby ? StringLookup.Lookup(1458761259) : StringLookup.Lookup(1458767007));
			peer.OpCustom(ChatService2.AuthenticateCode, new Dictionary<byte, object> { { 221, name + ":" } }, true);
			others.Add(key, peer);
		}
		peer.Service();
		if (parts.Length > 1)
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			for (int i = 2; i + 1 < parts.Length; i += 2)
			{
				int number;
				bool flag;
				parameters[byte.Parse(parts[i])] = int.TryParse(parts[i + 1], out number) ? number : bool.TryParse(parts[i + 1], out flag) ? flag : (object)parts[i + 1];
			}
			peer.OpCustom(byte.Parse(parts[1]), parameters, true);
			peer.Service();
		}
		return 0;
	}

	/// <summary>
	/// What the other player's connection receives, printed.
	/// </summary>
	sealed class OtherPlayer : IPhotonPeerListener
	{
		readonly string name;

		public OtherPlayer(string name)
		{
			this.name = name;
		}

		public void DebugReturn(DebugLevel level, string message)
		{
		}

		public void OnOperationResponse(OperationResponse response)
		{
			Console.WriteLine("> " + name + " " + response.OperationCode + ": " + (response.ReturnCode == 0 ? "ok" : response.ReturnCode + " " + response.DebugMessage) + Describe(response.Parameters));
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
		}

		public void OnEvent(EventData eventData)
		{
			Console.WriteLine("> " + name + " hears " + eventData.Code + Describe(eventData.Parameters));
		}

		static string Describe(Dictionary<byte, object> parameters)
		{
			string text = string.Empty;
			foreach (KeyValuePair<byte, object> parameter in parameters)
				text += " " + parameter.Key + "=" + Describe(parameter.Value);
			return text;
		}

		// A table's entries, an array's tables; other lists as [...].
		static string Describe(object value)
		{
			if (value is System.Collections.IDictionary table)
			{
				string text = "{";
				foreach (System.Collections.DictionaryEntry entry in table)
					text += (text.Length > 1 ? " " : string.Empty) + entry.Key + "=" + Describe(entry.Value);
				return text + "}";
			}
			if (value is System.Collections.IDictionary[] tables)
				return "[" + string.Join(" ", Array.ConvertAll(tables, Describe)) + "]";
			return value is string || !(value is System.Collections.IEnumerable) ? Convert.ToString(value) : "[...]";
		}
	}
}
