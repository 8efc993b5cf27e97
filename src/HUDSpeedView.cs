using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The speed and boost of the robot on the HUD: each as a text and as a bar filled to a fraction.
/// </summary>
internal sealed class HUDSpeedView : MonoBehaviour, IInitialize
{
	public UILabel speedLabel;

	public UISlider speedBar;

	public UILabel boostLabel;

	public UISlider boostBar;

	[Inject]
	internal SpeedViewController Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetSpeedView(this);
	}

	public void SetSpeed(string text, float fraction)
	{
		speedLabel.text = text;
		speedBar.value = fraction;
	}

	public void SetBoost(string text, float fraction)
	{
		boostLabel.text = text;
		boostBar.value = fraction;
	}
}
