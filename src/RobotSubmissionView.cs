using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The dialog that uploads a robot to the community: the robot's name and description, its
/// thumbnail and how many robots the player may upload. Confirming raises OnUploadConfirmedEvent
/// with the name and description typed in and closes the dialog.
/// </summary>
internal sealed class RobotSubmissionView : MonoBehaviour, IInitialize
{
	[Inject] internal ThumbnailUploadPresenter presenter { private get; set; }

	public UIInput nameInput;

	public UIInput descriptionInput;

	public UITexture thumbnailTexture;

	public UILabel slotLimitLabel;

	public GameObject confirmButton;

	public event Action<string, string> OnUploadConfirmedEvent;

	private void Awake()
	{
		UIEventListener.Get(confirmButton).onClick = delegate
		{
			if (OnUploadConfirmedEvent != null)
			{
				OnUploadConfirmedEvent(nameInput.value, descriptionInput.value);
			}
			DismissDialog();
		};
	}

	void IInitialize.OnDependenciesInjected()
	{
		presenter.SetSubmissionView(this);
	}

	public void Show(string robotName, Texture2D thumbnail, uint slotLimit)
	{
		nameInput.value = robotName;
		descriptionInput.value = string.Empty;
		thumbnailTexture.mainTexture = thumbnail;
		slotLimitLabel.text = slotLimit.ToString();
		gameObject.SetActive(true);
	}

	public void UpdateThumbnailTexture(Texture2D thumbnail)
	{
		thumbnailTexture.mainTexture = thumbnail;
	}

	public void DismissDialog()
	{
		gameObject.SetActive(false);
	}
}
