using Svelto.Command;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The buttons of the garage: those that edit the robot, or for a read-only robot those that
	/// only view it, and the button that copies it. Its buttons act on the selected garage slot:
	/// build it, copy it, dismantle it, move it left or right in the row, or set its controls.
	/// </summary>
	internal sealed class GarageOptionsView : MonoBehaviour, IInitialize, IChainListener
	{
		public GameObject garageButtons;

		public GameObject readOnlyGarageButtons;

		public UIButton copyButton;

		[Inject]
		internal GarageOptionsPresenter Presenter { private get; set; }

		[Inject]
		internal GarageMediator Garage { private get; set; }

		[Inject]
		internal ICommandFactory CommandFactory { private get; set; }

		[Inject]
		internal OrderedIdList SlotOrder { private get; set; }

		[Inject]
		internal ItemCatalog RobotSettings { private get; set; }

		public void OnDependenciesInjected()
		{
			Presenter.SetView(this);
		}

		public void Listen(object message)
		{
			if (!(message is ButtonType))
			{
				return;
			}
			uint slot = Garage.GetCurrentSlot();
			switch ((ButtonType)message)
			{
				case ButtonType.Edit:
					Garage.EnterMothershipLevel();
					break;
				case ButtonType.CopyRobot:
					CommandFactory.Build<PurchaseCommand>().Inject((int)slot).Execute();
					break;
				case ButtonType.Dismantle:
					CommandFactory.Build<DismantleRobotCommand>().Inject(slot).Execute();
					break;
				case ButtonType.MoveGarageSlotLeft:
					SlotOrder.MoveSlot(slot, -1);
					break;
				case ButtonType.MoveGarageSlotRight:
					SlotOrder.MoveSlot(slot, 1);
					break;
				case ButtonType.ControlSettings:
					RobotSettings.ShowSettings(slot);
					break;
			}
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
