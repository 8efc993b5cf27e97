/*
 * Drives the clan search tab. OnInitialize creates a ClanListController, SetView binds it to the
 * view, and GUI messages trigger a search, a larger page of results or opening a clan. Each
 * request shows the loading indicator and then waits on the list controller. On success the
 * indicator is hidden and RefreshData is sent to the list component. On failure an error dialog
 * offers a retry, which shows the indicator again and re-runs the failed behaviour. While a field
 * has focus, keyboard shortcuts are blocked. The list controller is disposed when the framework is
 * destroyed.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.ServiceLayer;

internal sealed class ClanSearchSection : ClanSectionPresenter, Svelto.Context.IWaitForFrameworkDestruction
{
	/// <summary>
	/// Created in OnInitialize from the injected services, so OnInitialize must run before SetView
	/// or any handler that uses the list.
	/// </summary>
	private ClanListController _clanList;

	/// <summary>
	/// The latest text from the search box, updated on every change; it is only read when Search
	/// runs.
	/// </summary>
	private string _searchText;

	/// <summary>
	/// The shortcut mode that was in effect when a field gained focus; OnUnfocus restores it.
	/// </summary>
	private ShortCutMode _previousShortCutMode;

	[Svelto.IoC.Inject]
	internal ClanSearchViewBinder ViewBinder { private get; set; }

	[Svelto.IoC.Inject]
	internal ServiceContext DataSource { private get; set; }

	[Svelto.IoC.Inject]
	internal LoadingScreenController LoadingIndicator { private get; set; }

	[Svelto.IoC.Inject]
	internal ClanScreenPresenter SocialMessenger { private get; set; }

	[Svelto.IoC.Inject]
	internal GuiScreenService ShortcutController { private get; set; }

	[Svelto.IoC.Inject]
	internal ImageLoader ErrorService { private get; set; }

	[Svelto.IoC.Inject]
	internal AvatarObserverHub ConfigService { private get; set; }

	public override Mothership.ClanSectionType SectionType()
	{
		return Mothership.ClanSectionType.SearchClan;
	}

	public override void HandleGenericMessage(Robocraft.GUI.GenericComponentMessage message)
	{
		switch (message.Message)
		{
		case Robocraft.GUI.MessageType.ButtonClicked:
			if (message.Originator == StringLookup.Lookup(1458713514))
			{
				LoadMore();
			}
			if (message.Originator == StringLookup.Lookup(1458713499))
			{
				Search();
			}
			break;
		case Robocraft.GUI.MessageType.ButtonWithinListClicked:
			if (message.Originator == StringLookup.Lookup(1458713494) && message.Message == Robocraft.GUI.MessageType.ButtonWithinListClicked)
			{
				// The payload's index is passed to OpenClan as the clan id, and its label as the
				// clan name.
				ListEntryData.ListEntryPayload payload = message.Data.UnpackData<ListEntryData.ListEntryPayload>();
				OpenClan(payload.index, payload.label);
			}
			break;
		case Robocraft.GUI.MessageType.TextEntrySubmitted:
			if (message.Originator == StringLookup.Lookup(1458713479))
			{
				Search();
			}
			break;
		case Robocraft.GUI.MessageType.TextEntryChanged:
			if (message.Originator == StringLookup.Lookup(1458713479))
			{
				_searchText = message.Data.UnpackData<string>();
			}
			break;
		case Robocraft.GUI.MessageType.OnFocus:
			_previousShortCutMode = ShortcutController.GetShortCutMode();
			// Blocks keyboard shortcuts so that typing into the focused field does not trigger
			// them.
			ShortcutController.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
			break;
		case Robocraft.GUI.MessageType.OnUnfocus:
			ShortcutController.SetShortCutMode(_previousShortCutMode);
			break;
		}
	}

	public override void HandleSocialMessage(Mothership.SocialMessage socialMessage)
	{
		Mothership.SocialMessageType messageDispatched = socialMessage.messageDispatched;
		// Activating the search tab re-requests the current list; all other social message types
		// are ignored.
		if (messageDispatched == Mothership.SocialMessageType.ActivateSearchClansTab)
		{
			LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
			_clanList.WaitForService(OnClansLoaded, OnServiceFailed);
		}
	}

	public override void OnInitialize()
	{
		_clanList = new ClanListController(DataSource, ErrorService, ConfigService);
	}

	public override void SetView(Mothership.ClanSectionViewBase clanSection)
	{
		base.SetView(clanSection);
		Mothership.SearchClansView searchClansView = clanSection as Mothership.SearchClansView;
		ViewBinder.hgb(searchClansView, _clanList);
		LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
		// Requests the list as soon as the view is bound. The indicator shown above is hidden by
		// OnClansLoaded or OnServiceFailed.
		_clanList.WaitForService(OnClansLoaded, OnServiceFailed);
	}

	private void OpenClan(int clanId, string clanName)
	{
		// The clan id is only logged. What is sent onward identifies the clan by name.
		Utility.Console.Log(StringLookup.Lookup(1458713581) + clanId + StringLookup.Lookup(1458713369) + clanName);
		// First brings the YourClan tab to the top, then sends ConfigureYourClanData carrying the
		// clan name. Both go to the clan screen in that order.
		Mothership.SocialMessage message = new Mothership.SocialMessage(Mothership.SocialMessageType.ChangeTabTypeAndBringToTop, string.Empty, new Mothership.ChangeTabTypeData(0, Mothership.ClanSectionType.YourClan));
		SocialMessenger.SendToClanScreen(message);
		Mothership.SocialMessage message2 = new Mothership.SocialMessage(Mothership.SocialMessageType.ConfigureYourClanData, clanName, null);
		SocialMessenger.SendToClanScreen(message2);
	}

	private void LoadMore()
	{
		LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
		// Enlarges the request before waiting, so the reload returns more entries than the
		// previous one. After the refresh, SetScroll with value 1 goes to the same list component.
		_clanList.IncreaseRequestSize();
		_clanList.WaitForService(delegate
		{
			LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
			DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.RefreshData, StringLookup.Lookup(1458713494), string.Empty));
			DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.SetScroll, StringLookup.Lookup(1458713494), string.Empty, new FloatDataContainer2(1f)));
		}, OnServiceFailed);
	}

	private void Search()
	{
		// Null or empty text is sent as string.Empty with the second argument true; any other text
		// is passed as-is with false.
		if (string.IsNullOrEmpty(_searchText))
		{
			_clanList.SetSearch(string.Empty, true);
		}
		else
		{
			_clanList.SetSearch(_searchText, false);
		}
		LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
		_clanList.WaitForService(OnClansLoaded, OnServiceFailed);
	}

	private void OnClansLoaded()
	{
		LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
		DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.RefreshData, StringLookup.Lookup(1458713494), string.Empty));
	}

	private void OnServiceFailed(ServiceBehaviour behaviour)
	{
		LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
		string buttonText = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458751941));
		// The dialog's main button shows the indicator again before calling
		// behaviour.MainBehaviour, so the retry's own callbacks have an indicator to hide. The
		// other button runs behaviour.Alternative.
		ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, buttonText, behaviour.alternativeText, delegate
		{
			LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
			behaviour.MainBehaviour();
		}, behaviour.Alternative), null, true);
	}

	public void OnFrameworkDestroyed()
	{
		_clanList.Dispose();
	}
}
