using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The play screen's brawl button: the brawl's name and image, what it shows while locked (with
/// the message for a level lock or a megabot lock) and once unlocked, and the bonus hints. Its
/// lock controller is handed this button once injection completes; a click shows the details.
/// </summary>
internal sealed class BrawlButton : MonoBehaviour, IInitialize
{
	[Inject]
	internal BrawlLockController controller { private get; set; }

	public void OnDependenciesInjected()
	{
		controller.BindButton(this);
	}

	public GameObject titleLabel;
	public GameObject brawlImage;
	public Texture2D fallbackBrawlImage;
	public GameObject lockedGameObject;
	public GameObject unlockedGameObject;
	public GameObject lockMessage;
	public GameObject lockMessageMegabot;
	public GameObject[] bonusAdviceLabels;

	public SignalChain signalChain { get; private set; }

	private void Awake()
	{
		signalChain = new SignalChain(transform);
	}

	/// <summary>
	/// A click, which its collider takes only while the brawl is unlocked, shows the brawl's
	/// details.
	/// </summary>
	private void OnClick()
	{
		controller.ShowBrawlDetails();
	}
}
