/*
 * Turns messages from the clan editing view into clan updates. OnGenericMessage branches on the
 * originator string: the name field's submit, change, focus and unfocus events, a button that
 * opens the file browser for an avatar, and a pop-up list that changes the clan type. Each change
 * runs the UpdateClan coroutine. It fetches the current clan, fills the shared input model with
 * the current name plus the one changed value, and sends a CreateClanRequest. When both requests
 * succeed it reloads the clan image and refreshes the view. SetEditingView must run first, because
 * message handling uses the view and its FileBrowser.
 */
using System;
using System.Collections;
using Mothership;
using Mothership.GUI.Clan;
using Robocraft.GUI;
using SocialServiceLayer;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ClanEditPresenter
{
	private YourClanEditingView _editingView;
	/// <summary>
	/// Set by any text change in the name field. It is cleared on a valid submit, or on unfocus,
	/// where it triggers a RefreshData to that field.
	/// </summary>
	private bool _wasClanNameChanged;
	/// <summary>
	/// Shortcut mode saved on focus and restored on unfocus. If an unfocus arrives with no earlier
	/// focus, the enum's default value is restored.
	/// </summary>
	private ShortCutMode _currentEditingMode;
	private FileBrowser _fileBrowser;
	private ClanInputModel _clanInputModel = new ClanInputModel();
	private GenericDataContainer _errorData = new GenericDataContainer(string.Empty);

	public ClanEditPresenter()
	{
	}

	[Inject]
	internal GuiScreenService ShortCutService { private get; set; }

	[Inject]
	internal ServiceContext ServiceFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingOverlay { private get; set; }

	[Inject]
	internal TrieTextFilter ClanNameValidator { private get; set; }

	[Inject]
	internal ImageLoader ClanStorage { private get; set; }

	public void SetEditingView(YourClanEditingView view)
	{
		this._editingView = view;
		this._fileBrowser = view.GetComponent<FileBrowser>();
	}

	public void OnGenericMessage(GenericComponentMessage message)
	{
		if (message.Originator == StringLookup.Lookup(1458713467))
		{
			if (message.Message == MessageType.TextEntrySubmitted)
			{
				this.ClanNameEntered(message.Data.UnpackData<string>());
			}
			else if (message.Message == MessageType.TextEntryChanged)
			{
				this._wasClanNameChanged = true;
			}
			else if (message.Message == MessageType.OnUnfocus)
			{
				if (this._wasClanNameChanged)
				{
					this._wasClanNameChanged = false;
					this._editingView.DispatchGenericMessage(new GenericComponentMessage(MessageType.RefreshData, string.Empty, StringLookup.Lookup(1458713467)));
				}
				this.ShortCutService.SetShortCutMode(this._currentEditingMode);
			}
			else if (message.Message == MessageType.OnFocus)
			{
				// The mode is saved before keyboard shortcuts are switched off, so typing a name
				// cannot fire shortcuts. Unfocus puts the saved mode back.
				this._currentEditingMode = this.ShortCutService.GetShortCutMode();
				this.ShortCutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
			}
		}
		else if (message.Originator == StringLookup.Lookup(1458713432))
		{
			if (message.Message == MessageType.ButtonClicked)
			{
				this._fileBrowser.ShowBrowser(Localization.Get(StringLookup.Lookup(1458703977), true), new FileBrowser.FinishedCallback(this.ChangeAvatarDialogClose));
			}
		}
		else if (message.Originator == StringLookup.Lookup(1458713414) && message.Message == MessageType.PopUpListChanged)
		{
			TaskRunner.Instance.Run(this.UpdateClan(null, new ClanType?(message.Data.UnpackData<ClanType>()), null));
		}
	}

	private void ClanNameEntered(string inputName)
	{
		// A name counts as invalid if the filter alters it in any way. For example, if the filter
		// masks any part of the input, the strings differ, the error label is shown and filled,
		// and no request is sent.
		if (this.ClanNameValidator.Filter(inputName) != inputName)
		{
			this._errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707543)));
			this._editingView.DispatchGenericMessage(new GenericComponentMessage(MessageType.Show, string.Empty, StringLookup.Lookup(1458755494)));
			this._editingView.DispatchGenericMessage(new GenericComponentMessage(MessageType.SetData, StringLookup.Lookup(1458713262), string.Empty, this._errorData));
		}
		else
		{
			TaskRunner.Instance.Run(this.UpdateClan(inputName, default(ClanType?), null));
			// Clearing the flag here keeps the next unfocus from sending a RefreshData for a name
			// that was just submitted.
			this._wasClanNameChanged = false;
		}
	}

	private void ChangeAvatarDialogClose(string path)
	{
		// The avatar-selected message is sent before the path check, so it also goes out when the
		// dialog closes with no file chosen.
		this.NotifyAvatarSelected();
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		byte[] array;
		try
		{
			array = System.IO.File.ReadAllBytes(path);
		}
		catch (Exception ex)
		{
			// A read failure is rethrown wrapped, so no update is started.
			throw new Exception(StringLookup.Lookup(1458704082), ex);
		}
		// The 1x1 size is only a starting point; LoadImage replaces it with the image's own size
		// and returns false for data it cannot decode.
		Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		if (!texture2D.LoadImage(array))
		{
			throw new Exception(StringLookup.Lookup(1458703927));
		}
		// The image is scaled to 100x100 and re-encoded as JPG. An encoded result over 50000 bytes
		// throws instead of being uploaded.
		TextureScale.Bilinear(texture2D, 100, 100);
		array = texture2D.EncodeToJPG();
		if (array.Length > 50000)
		{
			throw new Exception(StringLookup.Lookup(1458703895));
		}
		TaskRunner.Instance.Run(this.UpdateClan(null, default(ClanType?), array));
	}

	private void NotifyAvatarSelected()
	{
		this._editingView.BubbleUpSocialMessage(new SocialMessage(SocialMessageType.NewClanAvatarSelected, string.Empty, null));
	}

	private IEnumerator UpdateClan(string newClanName, ClanType? newClanType, byte[] avatar)
	{
		// The overlay is shown and later hidden under the same key, and the hide runs whether or
		// not the requests succeeded.
		this.LoadingOverlay.Show(StringLookup.Lookup(1458702417), false);
		string clanName = string.Empty;
		ClanInfoRequest fetchClanRequest = this.ServiceFactory.Create<ClanInfoRequest>();
		TaskService<ClanInfo> fetchClanTask = new TaskService<ClanInfo>(fetchClanRequest);
		yield return fetchClanTask;
		// If the fetch fails, clanName stays empty but the update request is still sent.
		// OnClanUpdated is then skipped, because it needs both tasks to succeed.
		if (fetchClanTask.succeeded && fetchClanTask.result != null)
		{
			clanName = fetchClanTask.result.ClanName;
		}
		// The model holds the current name plus the new values. Callers pass null for every value
		// they are not changing, so each call changes a single value.
		this._clanInputModel.ien(clanName);
		this._clanInputModel.iep(newClanName);
		this._clanInputModel.iet(avatar);
		this._clanInputModel.ier(newClanType);
		CreateClanRequest createClanRequest = this.ServiceFactory.Create<CreateClanRequest>();
		createClanRequest.Inject(this._clanInputModel);
		TaskService createClanTask = new TaskService(createClanRequest);
		yield return createClanTask;
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458702417));
		if (createClanTask.succeeded && fetchClanTask.succeeded)
		{
			this.OnClanUpdated(clanName);
		}
	}

	private void OnClanUpdated(string clanName)
	{
		this.ClanStorage.StartLoadImage(ClanAction.Create, clanName);
		this._editingView.DispatchGenericMessage(new GenericComponentMessage(MessageType.RefreshData, string.Empty, StringLookup.Lookup(1458713225)));
	}
}
