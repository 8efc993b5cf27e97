using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The pause menu outside a battle. It shows the layout of the context it is opened in, and a
/// dialog that confirms quitting. It registers itself with the hub's pause screen, which takes its
/// buttons.
/// </summary>
internal sealed class PauseMenuWidgetMothership : MonoBehaviour, IGuiWidget, IInitialize, IChainListener
{
	[Inject]
	internal GameContextRoot PauseMenu { private get; set; }

	public void OnDependenciesInjected()
	{
		PauseMenu.RegisterWidget(this);
	}

	public void Listen(object message)
	{
		if (message is ButtonType)
			PauseMenu.HandleButton((ButtonType)message);
	}

	/// <summary>
	/// The contexts, each the index of its layout in layouts.
	/// </summary>
	internal enum MenuContext
	{
		InWarehouse = 0,
		Mothership = 2
	}

	public GameObject[] layouts;

	public GameObject confirmQuitDialog;

	public void Show(MenuContext context)
	{
		for (int i = 0; i < layouts.Length; i++)
		{
			if (layouts[i] != null)
			{
				layouts[i].SetActive(i == (int)context);
			}
		}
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

	public void ShowConfirmQuitDialog(bool show)
	{
		confirmQuitDialog.SetActive(show);
	}
}
