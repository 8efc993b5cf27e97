using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The wait time of the HUD: a label, a sprite filled to the time left, and a tick sound each
/// second.
/// </summary>
internal sealed class HUDWaitTimeView : MonoBehaviour, IInitialize
{
	public UILabel label;

	public UISprite sprite;

	public string tickSound;

	public float animationSpeed = 1f;

	private float targetFill;

	private bool animating;

	[Inject]
	internal WaitTimeHudController Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetHudView(this);
	}

	public void UpdateLabel(string text)
	{
		label.text = text;
	}

	public void UpdateSprite(float fill)
	{
		animating = false;
		sprite.fillAmount = fill;
	}

	public void AnimateSprite(float fill)
	{
		targetFill = fill;
		animating = true;
	}

	public void PlaySound()
	{
		Fabric.EventManager.Instance.PostEvent(tickSound);
	}

	private void Update()
	{
		if (animating)
		{
			sprite.fillAmount = Mathf.MoveTowards(sprite.fillAmount, targetFill, animationSpeed * Time.deltaTime);
			animating = sprite.fillAmount != targetFill;
		}
	}
}
