using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The brawl details screen: its labels, images and buttons. Once injected it hands itself to its
/// presenter; the back button returns to the play screen and the play button starts the brawl.
/// </summary>
internal sealed class BrawlDetailsView : MonoBehaviour, IInitialize
{
	public GameObject titleLabel;
	public GameObject descriptionLabel;
	public GameObject rulesLabel;
	public GameObject smallMiddleImage;
	public GameObject mainBGImage;
	public GameObject backButton;
	public GameObject playButton;
	public Texture2D fallbackBrawlImage;

	[Inject]
	internal BrawlDetailsPresenter2 Presenter { private get; set; }

	public SignalChain signalChain { get; private set; }

	private void Awake()
	{
		signalChain = new SignalChain(transform);
	}

	void IInitialize.OnDependenciesInjected()
	{
		Presenter.SetBrawlDetailsView(this);
	}

	/// <summary>
	/// Called once the presenter has built the screen's components; the screen starts hidden.
	/// </summary>
	public void Initialize()
	{
		gameObject.SetActive(false);
	}

	public void OnBackButtonClicked()
	{
		Presenter.OnPlayScreenRequested();
	}

	public void OnPlayButtonClicked()
	{
		Presenter.StartBrawl();
	}
}
