using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The robot information panel of the hub, shown in the garage and in build mode; in a session
/// it also shows that the robot is in one.
/// </summary>
internal sealed class HUDRobotInfoView : MonoBehaviour, IInitialize
{
	public enum EDeathFlag
	{
		Garage,
		BuildMode,
		GarageInSession,
		BuildModeInSession,
	}

	public GameObject inSessionIndicator;

	[Inject]
	internal HudRobotInfoPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetInfoView(this);
	}

	public void Show(EDeathFlag flag)
	{
		gameObject.SetActive(true);
		inSessionIndicator.SetActive(flag == EDeathFlag.GarageInSession || flag == EDeathFlag.BuildModeInSession);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
