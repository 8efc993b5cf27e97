using UnityEngine;

/// <summary>
/// The popup that shows a warning or a tutorial message: its text, the look of its category, and
/// the animations that bring it in and take it out (the controller hides it half a second after
/// the animation out starts).
/// </summary>
internal sealed class PopupMessageView : MonoBehaviour
{
	public UILabel messageLabel;

	/// <summary>
	/// The look of each category, by its value: warning, then tutorial.
	/// </summary>
	public GameObject[] categoryObjects;

	public Animation popupAnimation;

	public string animationInClip;

	public string animationOutClip;

	public void SetupMessage(string text, PopupMessageCategory category)
	{
		messageLabel.text = text;
		for (int i = 0; i < categoryObjects.Length; i++)
		{
			categoryObjects[i].SetActive(i == (int)category);
		}
	}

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
		return gameObject.activeSelf;
	}

	public void PlayAnimationIn()
	{
		popupAnimation.Play(animationInClip);
	}

	public void PlayAnimationOut()
	{
		popupAnimation.Play(animationOutClip);
	}
}
