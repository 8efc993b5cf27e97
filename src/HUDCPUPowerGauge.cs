using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The CPU gauge of the hub's HUD: the robot's CPU against its limit, and past the limit the
/// megabot part of the gauge.
/// </summary>
internal sealed class HUDCPUPowerGauge : MonoBehaviour, IInitialize
{
	public UISlider currentCpuSlider;

	public UISlider megabotCpuSlider;

	public UILabel currentCpuLabel;

	public GameObject megabotStyle;

	public GameObject invalidState;

	public float tweenDuration = 0.5f;

	[Inject]
	internal CpuPowerGaugePresenter Presenter { private get; set; }

	public float CurrentCpuSliderValue
	{
		get { return currentCpuSlider.value; }
		set { currentCpuSlider.value = value; }
	}

	public float MegabotCurrentCpuSliderValue
	{
		get { return megabotCpuSlider.value; }
		set { megabotCpuSlider.value = value; }
	}

	public void OnDependenciesInjected()
	{
		Presenter.SetGauge(this);
	}

	public void SetMegabotStyle(bool isMegabot)
	{
		megabotStyle.SetActive(isMegabot);
	}

	public void SetCurrentCpuSliderInvalidState(bool isInvalid)
	{
		invalidState.SetActive(isInvalid);
	}

	public void SetCurrentCpuLabel(string text)
	{
		currentCpuLabel.text = text;
	}
}
