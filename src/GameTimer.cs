using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The match clock of the HUD, in minutes and seconds.
/// </summary>
internal sealed class GameTimer : MonoBehaviour, IInitialize
{
	public UILabel timeLabel;

	[Inject]
	internal GameTimerPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetTimer(this);
	}

	public void SetTime(float seconds)
	{
		int whole = (int)seconds;
		timeLabel.text = (whole / 60).ToString("00") + ":" + (whole % 60).ToString("00");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
