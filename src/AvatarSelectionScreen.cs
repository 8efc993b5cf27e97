using System.IO;
using Svelto.ServiceLayer;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The screen where the player chooses an avatar: one of the preset avatars, or an image of their
/// own read from a file and uploaded. The choice is saved, the player's friends are told that it
/// changed, and the local avatar shows it.
/// </summary>
internal sealed class AvatarSelectionScreen : IHudState, Svelto.ES.Legacy.IComponent
{
	private AvatarSelectionView _view;

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal ServiceContext SocialRequests { private get; set; }

	[Inject]
	internal LocalAvatarPresenter LocalAvatar { private get; set; }

	[Inject]
	internal GuiScreenService Screens { private get; set; }

	public void SetView(AvatarSelectionView view)
	{
		_view = view;
	}

	/// <summary>
	/// A preset's index, or the view's buttons: upload an image, use the uploaded one, close.
	/// </summary>
	public void HandleMessage(object message)
	{
		if (message is int)
		{
			Save(new FlagCountMessage(false, (int)message));
		}
		else if (message is ButtonType)
		{
			switch ((ButtonType)message)
			{
			case ButtonType.Upload:
				_view.fileBrowser.ShowBrowser(Localization.Get(StringLookup.Lookup(1458703977), true), Upload);
				break;
			case ButtonType.SelectCustomAvatar:
				Save(new FlagCountMessage(true, 0));
				break;
			case ButtonType.Close:
				Screens.HideCurrentScreen(true);
				break;
			}
		}
	}

	/// <summary>
	/// The image is sent as a 100x100 JPEG, as the clan avatars are, and then chosen.
	/// </summary>
	private void Upload(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		Texture2D image = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		image.LoadImage(File.ReadAllBytes(path));
		TextureScale.Bilinear(image, 100, 100);
		IUploadPayload request = RequestFactory.Create<IUploadPayload>();
		request.Inject(image.EncodeToJPG());
		request.SetAnswer(new ServiceAnswer(() => Save(new FlagCountMessage(true, 0)), ErrorReporter.pdf)).Execute();
	}

	private void Save(FlagCountMessage avatar)
	{
		ISaveAvatarRequest request = RequestFactory.Create<ISaveAvatarRequest>();
		request.Inject(avatar);
		request.SetAnswer(new ServiceAnswer(delegate
		{
			((IServiceRequestFactory)SocialRequests).Create<IPurchaseOperation>().SetAnswer(new ServiceAnswer(delegate { }, ErrorReporter.pdf)).Execute();
			LocalAvatar.OnAnswerReceived(avatar);
			Screens.HideCurrentScreen(true);
		}, ErrorReporter.pdf)).Execute();
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.AvatarSelection;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}

	public void SetOwner(bool visible)
	{
	}

	public ScreenResult GetSyncState()
	{
		_view.gameObject.SetActive(true);
		return ScreenResult.Done;
	}

	public bool IsOwner()
	{
		_view.gameObject.SetActive(false);
		return true;
	}

	public bool IsSynced()
	{
		return _view != null && _view.gameObject.activeSelf;
	}
}
