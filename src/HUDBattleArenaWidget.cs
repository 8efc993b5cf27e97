using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The health bar of a capture point on the HUD, with a line of extra information under it.
/// </summary>
internal sealed class HUDBattleArenaWidget : MonoBehaviour, IInitialize
{
	public GameObject sliderContainer;

	public UISlider healthSlider;

	public UILabel extraInfoLabel;

	public float animationSpeed = 1f;

	private float targetPercent;

	[Inject]
	internal HealthBarPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetWidget(this);
	}

	/// <summary>
	/// Without animation the bar jumps to the value; with it the bar moves there over time.
	/// </summary>
	public void SetHealthPercent(float percent, bool animate)
	{
		targetPercent = percent;
		if (!animate)
		{
			healthSlider.value = percent;
		}
	}

	public void SetExtraInfoLabel(string text)
	{
		extraInfoLabel.text = text;
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	private void Update()
	{
		healthSlider.value = Mathf.MoveTowards(healthSlider.value, targetPercent, animationSpeed * Time.deltaTime);
	}
}
