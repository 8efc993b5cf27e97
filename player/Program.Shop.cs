// The start's part of the hub's shop side: the views that its screens look up or that bind to their
// presenters, built with the hub's scene.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// The shop side of the hub: the buttons that show its screens and buy premium, the robot shop
	/// with its dialogs and the garage's upload, the forge and the recycler of the hub and of the
	/// build mode, the crate screen and its cube manager, the code screen, the promotion award
	/// screen, and the league screen's stars and leagues.
	/// </summary>
	static void BuildShopViews(GameObject gui)
	{
		// A button for each screen, which shows it when clicked, and the premium purchase button.
		GameObject buttons = Add("ShopButtons", gui);
		foreach (GuiScreens screen in new[] { GuiScreens.RobotShop, GuiScreens.ForgeScreen, GuiScreens.RecyclerScreen, GuiScreens.EnterCodeScreen, GuiScreens.LeagueScreen })
		{
			GameObject button = Add(screen + "Button", buttons, typeof(ButtonTypeBroadcaster), typeof(Mothership.UIDisplayScreenListener), typeof(BoxCollider));
			button.GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.Confirm;
			button.GetComponent<Mothership.UIDisplayScreenListener>().inputType = GuiInputType.Show;
			button.GetComponent<Mothership.UIDisplayScreenListener>().screenToDisplay = screen;
		}
		Add("PremiumButton", buttons, typeof(ButtonTypeBroadcaster), typeof(Mothership.BuyItemButton), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.PurchasePremium;

		// The robot shop: the showroom's rows of robots, made from a hidden template, and its
		// earnings; one robot with its name, rating stars and buttons.
		GameObject shop = Add("RobotShop", gui, typeof(RobotShopMainView));
		GameObject showroom = Add("Showroom", shop, typeof(RobotShopCommunityListView));
		RobotShopCommunityListView list = showroom.GetComponent<RobotShopCommunityListView>();
		GameObject row = Add("RobotTemplate", Add("Robots", showroom), typeof(UILabel), typeof(RobotShopCommunityItemView), typeof(BoxCollider));
		row.SetActive(false);
		UIButton earnings = Button("Earnings", showroom, list, "OnClaimEarningsClicked");
		Fill(list, "earningButton", earnings, "earningsLabel", earnings.gameObject.AddComponent<UILabel>(), "itemTemplate", row);
		GameObject robot = Add("Robot", shop, typeof(RobotShopModelView));
		RobotShopModelView model = robot.GetComponent<RobotShopModelView>();
		RobotShopRating rating = Add("Rating", robot, typeof(RobotShopRating)).GetComponent<RobotShopRating>();
		rating.Stars = new List<UISprite>();
		for (int i = 0; i < 5; i++)
			rating.Stars.Add(Add("Star" + i, rating.gameObject, typeof(UISprite)).GetComponent<UISprite>());
		Fill(model, "nameLabel", Add("Name", robot, typeof(UILabel)).GetComponent<UILabel>(), "rating", rating);
		foreach (string action in new[] { "Copy", "ForgeAndCopy", "Previous", "Next", "RemoveSubmission", "Close" })
			Button(action, robot, model, "On" + action + "Clicked");
		robot.SetActive(false);
		Fill(shop.GetComponent<RobotShopMainView>(), "showroomView", showroom, "modelView", robot);
		shop.SetActive(false);

		// The shop's dialogs, each with its labels; a confirmation confirms or cancels, the others
		// close.
		GameObject dialogs = Add("RobotShopDialogs", gui, typeof(RobotShopTransactionView));
		RobotShopTransactionView transactions = dialogs.GetComponent<RobotShopTransactionView>();
		foreach (string[] dialog in new[]
		{
			new[] { "illegalCubeUploadDialog", "illegalCubeUploadMessage", "illegalCubeList" },
			new[] { "tooManySlotsDialog", "tooManySlotsMessage" },
			new[] { "notEnoughCubesDialog" },
			new[] { "notEnoughRobitsDialog", "notEnoughRobitsTitle", "notEnoughRobitsBody", "notEnoughRobitsCost" },
			new[] { "forgeConfirmationDialog", "forgeCost", "forgeCubeList" },
			new[] { "constructConfirmationDialog", "constructCost", "constructCubeList" },
		})
		{
			GameObject panel = Add(dialog[0], dialogs);
			Fill(transactions, dialog[0], panel);
			for (int i = 1; i < dialog.Length; i++)
				Fill(transactions, dialog[i], Add(dialog[i], panel, typeof(UILabel)).GetComponent<UILabel>());
			if (dialog[0].Contains("Confirmation"))
			{
				Button("Confirm", panel, transactions, "OnConfirmClicked");
				Button("Cancel", panel, transactions, "OnCancelClicked");
			}
			else
				Button("Close", panel, transactions, "OnCloseClicked");
			panel.SetActive(false);
		}

		// The garage's upload to the shop: its button and the reason it refuses, and the submission
		// dialog with the robot's name, description and thumbnail.
		GameObject upload = Add("Upload", gui.transform.Find("Garage").gameObject, typeof(TriggerUploadView));
		Fill(upload.GetComponent<TriggerUploadView>(), "uploadButton", Add("UploadButton", upload, typeof(BoxCollider)), "errorLabel", Add("Error", upload, typeof(UILabel)).GetComponent<UILabel>());
		GameObject submission = Add("Submission", gui, typeof(RobotSubmissionView));
		Fill(submission.GetComponent<RobotSubmissionView>(),
			"nameInput", Input("Name", submission),
			"descriptionInput", Input("Description", submission),
			"thumbnailTexture", Add("Thumbnail", submission, typeof(UITexture)).GetComponent<UITexture>(),
			"slotLimitLabel", Add("SlotLimit", submission, typeof(UILabel)).GetComponent<UILabel>(),
			"confirmButton", Add("Submit", submission, typeof(BoxCollider)));
		submission.SetActive(false);

		// The forges and recyclers of the hub and of the build mode.
		foreach (ScreenType type in new[] { ScreenType.MainMenu, ScreenType.Edit })
		{
			Forge(Add(type == ScreenType.MainMenu ? "Forge" : "ForgeEdit", gui, typeof(Mothership.Forge.CubeForge)), type);
			Recycler(Add(type == ScreenType.MainMenu ? "Recycler" : "RecyclerEdit", gui, typeof(Mothership.Recycler.CubeRecycler)), type);
		}

		// The crate screen, its hidden cube hint, and the cube manager that it builds by name, which
		// the holder registers under the hub's interface.
		GameObject crates = Add("Crates", gui, typeof(Animation), typeof(OpenSalvageCrateDisplay));
		Fill(crates.GetComponent<OpenSalvageCrateDisplay>(),
			"cubeInfoPopup", Hint(crates),
			"openAllButton", Add("OpenAll", crates),
			"openAllDisabledButton", Add("OpenAllDisabled", crates),
			"pauseButton", Add("Pause", crates),
			"buyPremiumButton", Add("BuyPremium", crates),
			"numCratesLabel", Add("Count", crates, typeof(UILabel)).GetComponent<UILabel>());
		// The error reporter's dialog and the loading screens of the forge and of the recycler are
		// built by name too.
		List<GameObject> prefabs = new List<GameObject> { Resources.Load<GameObject>("CubeManager_Crate"), ErrorDialog(Resources.Load<GameObject>(StringLookup.Lookup(1458748568))) };
		prefabs[0].AddComponent<PlaymakerStateMachineIntegration>();
		foreach (string name in new[] { StringLookup.Lookup(1458751991), "LoadingScreen" })
		{
			GameObject loading = Resources.Load<GameObject>(name);
			LoadingScreen(loading);
			loading.SetActive(false);
			prefabs.Add(loading);
		}
		Add("ShopPrefabs", gui, typeof(PrefabsHolder)).GetComponent<PrefabsHolder>().prefabs = prefabs.ToArray();

		// The code screen: the code typed, and the panel that confirms a code taken, which closes.
		GameObject code = Add("EnterCode", gui, typeof(EnterCodeScreen));
		GameObject confirmation = Add("Confirmation", code);
		Fill(code.GetComponent<EnterCodeScreen>(),
			"codeInput", Input("Code", code),
			"confirmationPanel", confirmation,
			"confirmationLabel", Add("Subtitle", confirmation, typeof(UILabel)).GetComponent<UILabel>());
		Button("Close", confirmation, code.GetComponent<EnterCodeScreen>(), "CloseConfirmation");
		confirmation.SetActive(false);
		code.SetActive(false);

		// The screen of the cubes that a code awarded, one at a time, and its collect button.
		GameObject award = Add("CodeAward", gui, typeof(PromoCodeItemsAwardedScreen));
		PromoCodeItemsAwardedScreen awardScreen = award.GetComponent<PromoCodeItemsAwardedScreen>();
		Fill(awardScreen,
			"showCollectButton", Add("Collect", award),
			"cubeCountLabel", Add("Count", award, typeof(UILabel)).GetComponent<UILabel>(),
			"cubeNameLabel", Add("Name", award, typeof(UILabel)).GetComponent<UILabel>(),
			"cubeSprite", Add("Sprite", award, typeof(UISprite)).GetComponent<UISprite>(),
			"cubeInfoPopup", Hint(award),
			"cubeContainer", Add("Cube", award),
			"animation", award.AddComponent<Animation>());
		Add("Collect", awardScreen.showCollectButton, typeof(ButtonTypeBroadcaster), typeof(BoxCollider)).GetComponent<ButtonTypeBroadcaster>().buttonType = ButtonType.CloseOfflineCodeScreenButton;
		awardScreen.cubeRarityBackgrounds = Children(awardScreen.cubeContainer, "Rarity", 5);
		foreach (string clip in new[] { "screenAppearAnim", "screenDisappearAnim", "cubeAppearAnim", "cubeDisAppearAnim" })
		{
			AnimationClip animationClip = new AnimationClip { name = clip, length = 0.2f };
			awardScreen.animation.AddClip(animationClip, clip);
			Fill(awardScreen, clip, animationClip);
		}
		awardScreen.cubeStayTime = 0.5f;

		// The league screen's three stars and five leagues.
		Mothership.LeagueScreen league = gui.GetComponentInChildren<Mothership.LeagueScreen>(true);
		league.stars = Children(league.panelStars, "Star", 3);
		league.leagues = Children(league.panelLeague, "League", 5);
	}

	/// <summary>
	/// A forge: the grid of the cubes on sale, the cart with its rows and dialogs, its total, and the
	/// buttons that forge the cart and empty it.
	/// </summary>
	static void Forge(GameObject forge, ScreenType type)
	{
		forge.GetComponent<Mothership.Forge.CubeForge>().screenType = type;
		Grid(Add("Cubes", forge, typeof(Mothership.Forge.CubeForgeLayout)), typeof(Mothership.Forge.ForgeAddOrRemoveItemButton));
		GameObject cart = Add("Cart", forge, typeof(Mothership.Forge.ForgeCartListener), typeof(Mothership.Forge.ForgeCartLayout));
		GameObject items = Add("Items", cart, typeof(UISliderPanelMover));
		GameObject row = View("CartRow", items, typeof(Mothership.Forge.ForgeCartCubeWidget));
		row.GetComponent<Mothership.Forge.ForgeCartCubeWidget>().rarityBackgrounds = Children(row, "Rarity", 5);
		GameObject notEnough = View("NotEnoughRobits", cart, typeof(Mothership.NotEnoughRobitsDialog));
		GameObject confirm = View("ConfirmForge", cart, typeof(Mothership.Forge.ConfirmForgeItemsDialog));
		Add("Confirm", confirm, typeof(Mothership.Forge.ForgeDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Forge.ForgeDoActionButton>().actionType = Mothership.Forge.ForgeActionType.ForgeItemsConfirmed;
		GameObject empty = Add("ConfirmEmpty", cart, typeof(Mothership.Forge.ConfirmEmptyCartDialog));
		Add("Confirm", empty, typeof(Mothership.Forge.ForgeDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Forge.ForgeDoActionButton>().actionType = Mothership.Forge.ForgeActionType.RemoveAllItemsConfirmed;
		Fill(cart.GetComponent<Mothership.Forge.ForgeCartLayout>(),
			"notEnoughRobitsDialog", notEnough.GetComponent<Mothership.NotEnoughRobitsDialog>(),
			"confirmForgeItemsDialog", confirm.GetComponent<Mothership.Forge.ConfirmForgeItemsDialog>(),
			"confirmEmptyCartDialog", empty.GetComponent<Mothership.Forge.ConfirmEmptyCartDialog>(),
			"cartSlider", Add("Slider", cart, typeof(UISlider)).GetComponent<UISlider>(),
			"cartWidget", row,
			"forgeButton", Add("ForgeButton", cart, typeof(UIButton)).GetComponent<UIButton>(),
			"panel", items.transform,
			"height", 40f,
			"spacing", 10f);
		GameObject total = Add("Total", forge, typeof(Mothership.Forge.ForgeCartTotalWidget));
		Fill(total.GetComponent<Mothership.Forge.ForgeCartTotalWidget>(), "totalRobits", Add("Robits", total, typeof(UILabel)).GetComponent<UILabel>(),
			"withinBalanceColour", Color.white, "balanceExceededColour", Color.red);
		total.AddComponent<Mothership.Forge.ForgeCartTotalListener>();
		Add("Forge", forge, typeof(Mothership.Forge.ForgeDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Forge.ForgeDoActionButton>().actionType = Mothership.Forge.ForgeActionType.ForgeItemsInitiate;
		Add("EmptyCart", forge, typeof(Mothership.Forge.ForgeDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Forge.ForgeDoActionButton>().actionType = Mothership.Forge.ForgeActionType.RemoveAllItemsInitiated;
	}

	/// <summary>
	/// A recycler: its premium bonus labels and objects, the grid of the cubes owned, the cart's
	/// totals by rarity with its dialogs, its total, and the buttons that recycle the cart and empty it.
	/// </summary>
	static void Recycler(GameObject recycler, ScreenType type)
	{
		Mothership.Recycler.CubeRecycler root = recycler.GetComponent<Mothership.Recycler.CubeRecycler>();
		root.screenType = type;
		root.PremiumBonusButtonLabel = Add("PremiumBonus", recycler, typeof(UILabel)).GetComponent<UILabel>();
		root.PremiumBonusActiveLabel = Add("PremiumBonusActive", recycler, typeof(UILabel)).GetComponent<UILabel>();
		root.GetPremiumGameObject = Add("GetPremium", recycler);
		root.HasPremiumGameObject = Add("HasPremium", recycler);
		Grid(Add("Cubes", recycler, typeof(Mothership.Recycler.CubeRecyclerLayout)), typeof(Mothership.Recycler.RecyclerAddOrRemoveItemButton));
		GameObject cart = Add("Cart", recycler, typeof(Animation), typeof(Mothership.Recycler.RecyclerCartListener), typeof(Mothership.Recycler.RecyclerCartLayout));
		GameObject confirm = View("ConfirmRecycle", cart, typeof(Mothership.Recycler.ConfirmRecycleItemsDialog));
		Add("Confirm", confirm, typeof(Mothership.Recycler.RecyclerDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Recycler.RecyclerDoActionButton>().actionType = Mothership.Recycler.RecyclerActionType.RecycleItemsConfirmed;
		GameObject empty = Add("ConfirmEmpty", cart, typeof(Mothership.Forge.ConfirmEmptyCartDialog));
		Add("Confirm", empty, typeof(Mothership.Recycler.RecyclerDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Recycler.RecyclerDoActionButton>().actionType = Mothership.Recycler.RecyclerActionType.RemoveAllItemsConfirmed;
		Fill(cart.GetComponent<Mothership.Recycler.RecyclerCartLayout>(),
			"rarityRobitTotals", Array.ConvertAll(Children(cart, "Robits", 5), label => label.AddComponent<UILabel>()),
			"rarityCPUTotals", Array.ConvertAll(Children(cart, "Cpu", 5), label => label.AddComponent<UILabel>()),
			"animationNames", new[] { "Common", "Uncommon", "Rare", "Epic", "Legendary" },
			"highlightAnimation", cart.GetComponent<Animation>(),
			"confirmRecycleItemsDialog", confirm.GetComponent<Mothership.Recycler.ConfirmRecycleItemsDialog>(),
			"confirmEmptyCartDialog", empty.GetComponent<Mothership.Forge.ConfirmEmptyCartDialog>(),
			"recycleInfoDialog", View("Info", cart, typeof(Mothership.RecyclerInfoDialog)).GetComponent<Mothership.RecyclerInfoDialog>());
		GameObject total = Add("Total", recycler, typeof(Mothership.Recycler.RecyclerCartTotalWidget));
		Fill(total.GetComponent<Mothership.Recycler.RecyclerCartTotalWidget>(), "totalRobits", Add("Robits", total, typeof(UILabel)).GetComponent<UILabel>());
		total.AddComponent<Mothership.Recycler.RecyclerCartTotalListener>();
		Add("Recycle", recycler, typeof(Mothership.Recycler.RecyclerDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Recycler.RecyclerDoActionButton>().actionType = Mothership.Recycler.RecyclerActionType.RecycleItemsInitiate;
		Add("EmptyCart", recycler, typeof(Mothership.Recycler.RecyclerDoActionButton), typeof(BoxCollider)).GetComponent<Mothership.Recycler.RecyclerDoActionButton>().actionType = Mothership.Recycler.RecyclerActionType.RemoveAllItemsInitiated;
	}

	/// <summary>
	/// A forge's or recycler's grid of cube cells: its panel, slider and hidden cell template, whose
	/// buttons add the cube to the cart and take it out.
	/// </summary>
	static void Grid(GameObject grid, Type button)
	{
		GameObject panel = Add("Panel", grid, typeof(UIPanel), typeof(UISliderPanelMover));
		GameObject cell = View("Cell", panel, typeof(CubeCellWidget));
		CubeCellWidget widget = cell.GetComponent<CubeCellWidget>();
		widget.rarityBackgrounds = Children(cell, "Rarity", 5);
		Add("Add", cell, button, typeof(BoxCollider));
		Fill(cell.transform.Find("Add").GetComponent(button), "isAddButton", true);
		widget.subtractButton.AddComponent(button);
		widget.subtractButton.AddComponent<BoxCollider>();
		Fill(grid.GetComponents<MonoBehaviour>()[0],
			"cubeWidget", cell,
			"panel", panel,
			"slider", Add("Slider", grid, typeof(UISlider)).GetComponent<UISlider>(),
			"cubeWidgetSize", new Vector2(100f, 100f));
	}

	/// <summary>
	/// The error dialog on the object given (or the info dialog, of the type given): its window with
	/// title, text and the two buttons.
	/// </summary>
	static GameObject ErrorDialog(GameObject dialog, Type type = null)
	{
		GameObject window = Add("Window", dialog);
		window.SetActive(false);
		GameObject ok = Add("OkButton", window, typeof(DialogueButton), typeof(BoxCollider));
		GameObject cancel = Add("CancelButton", window, typeof(DialogueButton), typeof(BoxCollider));
		Fill(dialog.AddComponent(type ?? typeof(GenericErrorDialogue)),
			"title", Add("Title", window, typeof(UILabel)).GetComponent<UILabel>(),
			"bodyText", Add("Body", window, typeof(UILabel)).GetComponent<UILabel>(),
			"okButton", ok.GetComponent<DialogueButton>(),
			"okButtonText", Add("Label", ok, typeof(UILabel)).GetComponent<UILabel>(),
			"okButtonHighlight", Add("Highlight", ok, typeof(UIWidget)).GetComponent<UIWidget>(),
			"cancelButton", cancel.GetComponent<DialogueButton>(),
			"cancelButtonText", Add("Label", cancel, typeof(UILabel)).GetComponent<UILabel>(),
			"graphicHolder", window);
		return dialog;
	}

	/// <summary>
	/// A cube's hint, hidden: its labels and panels, and a header and an arrow background for each
	/// rarity.
	/// </summary>
	static CubeInfoPopupHint Hint(GameObject parent)
	{
		GameObject hint = View("CubeHint", parent, typeof(CubeInfoPopupHint));
		CubeInfoPopupHint popup = hint.GetComponent<CubeInfoPopupHint>();
		popup.headerBackgroundByCategory = Children(hint, "Header", 5);
		popup.arrowBackgroundByCategory = Children(hint, "Arrow", 5);
		hint.SetActive(false);
		return popup;
	}

	/// <summary>
	/// A text input with the label that shows what is typed.
	/// </summary>
	static UIInput Input(string name, GameObject parent)
	{
		UIInput input = Add(name, parent, typeof(UIInput)).GetComponent<UIInput>();
		input.label = Add("Text", input.gameObject, typeof(UILabel)).GetComponent<UILabel>();
		return input;
	}

	static GameObject[] Children(GameObject parent, string name, int count)
	{
		GameObject[] children = new GameObject[count];
		for (int i = 0; i < count; i++)
			children[i] = Add(name + i, parent);
		return children;
	}
}
