using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The dialog that asks whether to sell the robot of the selected garage slot: three labels and
/// a sell button. Choosing sell raises sellSelectedGarageSlotRobot and closes the dialog. It binds
/// itself to its controller once injected.
/// </summary>
internal sealed class SellRobotDialog : MonoBehaviour, IInitialize
{
	public UILabel firstLabel;

	public UILabel secondLabel;

	public UILabel thirdLabel;

	public GameObject sellButton;

	public event Action sellSelectedGarageSlotRobot;

	[Inject]
	internal SellDialogController Controller { private get; set; }

	public void OnDependenciesInjected()
	{
		Controller.Bind(this);
	}

	private void Awake()
	{
		UIEventListener.Get(sellButton).onClick = delegate
		{
			if (sellSelectedGarageSlotRobot != null)
			{
				sellSelectedGarageSlotRobot();
			}
			DismissDialog();
		};
	}

	public void SetLabels(string first, string second, string third)
	{
		firstLabel.text = first;
		secondLabel.text = second;
		thirdLabel.text = third;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void DismissDialog()
	{
		gameObject.SetActive(false);
	}
}
