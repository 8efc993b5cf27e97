using Robocraft.GUI;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The custom game screen: the scrolling grid of game options, built from the tick box and slider
/// templates, and the chat decoration. Its presenter's messages go down to every part of it; it
/// hands itself to the presenter once injected, and its buttons start the game, leave it, or close
/// the screen.
/// </summary>
internal sealed class CustomGameScreen : MonoBehaviour, IChainRoot, IChainListener, IInitialize
{
	[Inject]
	internal CustomGameScreenPresenter presenter { private get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		presenter.BindScreen(this);
	}

	public void OnStartClicked()
	{
		presenter.OpenMapsBuilder();
	}

	public void OnLeaveClicked()
	{
		presenter.OpenCustomGamesBuilder();
	}

	public void OnBackClicked()
	{
		presenter.CloseScreen();
	}

	/// <summary>
	/// The messages that its parts send up go to its presenter.
	/// </summary>
	public void Listen(object message)
	{
		if (message is GenericComponentMessage)
		{
			presenter.HandleComponentMessage((GenericComponentMessage)message);
		}
	}

	public UIGrid OptionsListGrid;
	public UIScrollView ScrollView;
	public GameObject TemplateOptionsTickBox;
	public GameObject TemplateOptionsSlider;
	public GameObject chatDecoration;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeInHierarchy;
	}

	public void DeepBroadcast(StatusInfo.ResultCode code, object data)
	{
		new SignalChain(transform).DeepBroadcast(new StatusInfo(code, data));
	}

	public void DeepBroadcastGenericMessage(MessageType type, string target, IGenericComponentDataContainer data)
	{
		new SignalChain(transform).DeepBroadcast(new GenericComponentMessage(type, target, string.Empty, data));
	}

	/// <summary>
	/// Options were shown or hidden, so the grid lays out the visible ones again.
	/// </summary>
	public void MenuOptionsVisibilityChanged()
	{
		OptionsListGrid.Reposition();
		ScrollView.ResetPosition();
	}

	public void SetChatDecorationVisible(bool visible)
	{
		chatDecoration.SetActive(visible);
	}
}
