using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The buttons of the garage: those that edit the robot, or for a read-only robot those that
	/// only view it, and the button that copies it.
	/// </summary>
	internal sealed class GarageOptionsView : MonoBehaviour, IInitialize
	{
		public GameObject garageButtons;

		public GameObject readOnlyGarageButtons;

		public UIButton copyButton;

		[Inject]
		internal GarageOptionsPresenter Presenter { private get; set; }

		public void OnDependenciesInjected()
		{
			Presenter.SetView(this);
		}

		public void DisplayGarageButtons()
		{
			readOnlyGarageButtons.SetActive(false);
			garageButtons.SetActive(true);
		}

		public void DisplayReadOnlyGarageButtons()
		{
			garageButtons.SetActive(false);
			readOnlyGarageButtons.SetActive(true);
		}

		public void EnableCopyButton(bool enable)
		{
			copyButton.isEnabled = enable;
		}
	}
}
