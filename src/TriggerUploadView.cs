using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The button that starts a robot upload, and the label under it that tells why an upload was
/// refused. Clicking the button raises OnTriggerUploadRequestedEvent.
/// </summary>
internal sealed class TriggerUploadView : MonoBehaviour, IInitialize
{
	[Inject] internal ThumbnailUploadPresenter presenter { private get; set; }

	public GameObject uploadButton;

	public UILabel errorLabel;

	public event Action OnTriggerUploadRequestedEvent;

	private void Awake()
	{
		UIEventListener.Get(uploadButton).onClick = delegate
		{
			errorLabel.gameObject.SetActive(false);
			if (OnTriggerUploadRequestedEvent != null)
			{
				OnTriggerUploadRequestedEvent();
			}
		};
	}

	void IInitialize.OnDependenciesInjected()
	{
		presenter.SetTriggerView(this);
	}

	public void ShowUploadError(string message)
	{
		errorLabel.text = message;
		errorLabel.gameObject.SetActive(true);
	}
}
