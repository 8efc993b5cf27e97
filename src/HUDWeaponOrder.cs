using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The weapon order bar of the HUD: one button a weapon slot. It hides under screens that cover
/// the view.
/// </summary>
internal sealed class HUDWeaponOrder : MonoBehaviour, IInitialize
{
	public WeaponOrderButton[] buttons;

	public GameObject content;

	[Inject]
	internal WeaponOrderHud Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetOrderView(this);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetStyle(ScreenLayer layer)
	{
		content.SetActive(layer != ScreenLayer.FullScreen);
	}
}
