using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The pause menu of a battle. It shows one of its screens: the menu of a player who is alive or
/// dead, of a client or the server, or the surrender cooldown (normal or ranked). The classic
/// self-destruct buttons and their confirmation dialog, and the cooldown notes of each mode, are
/// parts of it. It registers itself with the battle's pause menu, and its buttons go there.
/// </summary>
internal sealed class PauseMenuWidgetSimulation : MonoBehaviour, IGuiWidget, IInitialize, IChainListener
{
	[Inject]
	internal GameContextRoot Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.RegisterWidget(this);
	}

	public void Listen(object message)
	{
		if (message is ButtonType)
		{
			Presenter.HandleButton((ButtonType)message);
		}
	}

	/// <summary>
	/// The screens, each the index of its object in screens. _3 and _7 are the dead and alive
	/// screens under their numbers.
	/// </summary>
	internal enum PauseMenuScreen
	{
		Client = 0,
		Server = 1,
		SurrenderCooldown = 2,
		Dead = 3,
		SurrenterCooldownRanked = 4,
		Alive = 7,
		_3 = Dead,
		_7 = Alive
	}

	internal enum ShowMode
	{
		ShowPauseMenu
	}

	public GameObject[] screens;

	public UIButton[] selfDestructClassicButtons;

	public GameObject classicConfirmSelfDestructDialog;

	public GameObject SurrenderCoolDownBasicModeObject;

	public GameObject SurrenderCoolDownNormalModeObject;

	public GameObject SurrenderCoolDownNormalRankedModeObject;

	public void Show(PauseMenuScreen screen)
	{
		for (int i = 0; i < screens.Length; i++)
		{
			if (screens[i] != null)
			{
				screens[i].SetActive(i == (int)screen);
			}
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the menu with the screen it had.
	/// </summary>
	public void Show(ShowMode mode)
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

	public void ShowClassicConfirmSelfDestructDialog(bool show)
	{
		classicConfirmSelfDestructDialog.SetActive(show);
	}
}
