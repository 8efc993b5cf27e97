using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Shows the message that the developers push to all players.
/// </summary>
internal sealed class DevMessageView : MonoBehaviour, IInitialize
{
	public UILabel messageLabel;

	[Inject]
	internal DevMessageController Controller { private get; set; }

	public void OnDependenciesInjected()
	{
		Controller.SetMessageView(this);
	}

	public void SetMessage(string message)
	{
		messageLabel.text = message;
		gameObject.SetActive(true);
	}
}
