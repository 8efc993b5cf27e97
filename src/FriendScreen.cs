using Mothership;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The friend screen of the hub: its main panel, shown or hidden, laid out minimized below
/// screenSizeSwitchHeight and maximized above it. Social messages go down to its sections and
/// up to the social screen that holds it; those that the social screen sends go to its mediator,
/// which is handed this screen once injection completes.
/// </summary>
internal sealed class FriendScreen : MonoBehaviour, IAnchorUISource, IChainListener, IInitialize
{
	[Inject]
	internal FriendScreenMediator mediator { private get; set; }

	public void OnDependenciesInjected()
	{
		mediator.SetFriendScreen(this);
	}

	public void Listen(object message)
	{
		if (message is SocialMessage)
		{
			mediator.HandleMessage((SocialMessage)message);
		}
	}

	public GameObject mainPanel;

	public GameObject minimizedLayout;

	public GameObject maximizedLayout;

	public UIRect anchor;

	public int screenSizeSwitchHeight;

	public UIRect GetAnchorSource()
	{
		return anchor;
	}

	public bool IsActive()
	{
		return mainPanel.activeSelf;
	}

	public void ShowMainPanel()
	{
		mainPanel.SetActive(true);
	}

	public void HideMainPanel()
	{
		mainPanel.SetActive(false);
	}

	public void Minimize()
	{
		maximizedLayout.SetActive(false);
		minimizedLayout.SetActive(true);
	}

	public void Maximize()
	{
		minimizedLayout.SetActive(false);
		maximizedLayout.SetActive(true);
	}

	public void SendFriendMessage(SocialMessage message)
	{
		new SignalChain(mainPanel.transform).DeepBroadcast(message);
	}

	public void BubbleSocialMessage(SocialMessage message)
	{
		if (transform.parent != null)
		{
			new BubbleSignal<IChainRoot>(transform.parent).Dispatch(message);
		}
	}
}
