using UnityEngine;

/// <summary>
/// The view of a tutorial's screen, which the tutorial that owns it shows and hides.
/// </summary>
internal class TutorialScreenBase : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
