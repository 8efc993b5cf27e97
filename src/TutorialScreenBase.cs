using UnityEngine;

/// <summary>
/// Base of the tutorial screens: the screen's root behaviour that a tutorial component is handed
/// (SetScreen/SetTutorialScreen) and whose state machines it starts; the tutorial shows and hides
/// it.
/// </summary>
public abstract class TutorialScreenBase : MonoBehaviour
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
