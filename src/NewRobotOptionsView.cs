using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The options offered for a new robot, shown or hidden by its screen; the players of the adjusted
/// test group see the adjusted layout. Its buttons go to the presenter.
/// </summary>
internal sealed class NewRobotOptionsView : MonoBehaviour, IInitialize, IChainListener
{
	public GameObject adjustedLayout;

	public GameObject defaultLayout;

	[Inject]
	internal NewRobotOptionsPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetOptionsView(this);
	}

	public void Listen(object message)
	{
		if (message is ButtonType)
		{
			Presenter.HandleButton((ButtonType)message);
		}
	}

	public void Show(bool show, bool isAdjustedGroup)
	{
		gameObject.SetActive(show);
		adjustedLayout.SetActive(isAdjustedGroup);
		defaultLayout.SetActive(!isAdjustedGroup);
	}
}
