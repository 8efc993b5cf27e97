using Mothership;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The clan screen: two tabs over the main panel that holds the sections, or a single tab with its
/// own header when one section is brought on top. Clan messages go down to the sections, and up
/// to the screens above. Below a screen height it takes its minimised layout. Other panels anchor
/// under it.
/// </summary>
internal sealed class ClanScreen : MonoBehaviour, IChainRoot, IChainListener, IAnchorUISource
{
	[Inject]
	internal ClanScreenPresenter presenter { private get; set; }

	/// <summary>
	/// The messages that its parts send up go to its presenter.
	/// </summary>
	public void Listen(object message)
	{
		if (message is SocialMessage)
		{
			presenter.HandleSocialMessage((SocialMessage)message);
		}
	}

	public GameObject ClanMainContainer;
	public GameObject mainPanel;
	public GameObject tabs;
	public UILabel[] tabLabels = new UILabel[0];
	/// <summary>
	/// The highlight of each tab, shown on the active one.
	/// </summary>
	public GameObject[] tabHighlights = new GameObject[0];
	public GameObject singleTabHeader;
	public GameObject maximizedLayout;
	public GameObject minimizedLayout;
	public int screenSizeSwitchHeight;
	/// <summary>
	/// The panel that other panels are anchored under while the clan screen is open.
	/// </summary>
	public UIRect anchorSource;

	public UIRect GetAnchorSource()
	{
		return anchorSource;
	}

	public bool IsActive()
	{
		return mainPanel.activeSelf;
	}

	/// <summary>
	/// The screen's presenter hears what is sent to the screen, and so do its sections.
	/// </summary>
	public void SendClanMessage(SocialMessage message)
	{
		presenter.HandleSocialMessage(message);
		new SignalChain(transform).DeepBroadcast(message);
	}

	public void BubbleUpSocialMessage(SocialMessage message)
	{
		new BubbleSignal<IChainRoot>(transform.parent).Dispatch(message);
	}

	public void ShowMainPanel()
	{
		mainPanel.SetActive(true);
	}

	public void HideMainPanel()
	{
		mainPanel.SetActive(false);
	}

	public void SetTabLabel(int index, string text)
	{
		tabLabels[index].text = text;
	}

	public void SetSingleTabActive(int index)
	{
		for (int i = 0; i < tabHighlights.Length; i++)
		{
			tabHighlights[i].SetActive(i == index);
		}
	}

	public void SetSingleTabHeaderVisible(bool visible)
	{
		singleTabHeader.SetActive(visible);
	}

	public void SetTabsVisibile(bool visible)
	{
		tabs.SetActive(visible);
	}

	public void Maximize()
	{
		maximizedLayout.SetActive(true);
		minimizedLayout.SetActive(false);
	}

	public void Minimize()
	{
		maximizedLayout.SetActive(false);
		minimizedLayout.SetActive(true);
	}
}
