using System;
using System.Collections;
using Svelto.Command;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The garage's row of robot slots: the slots' template and layout, the scroll bar and the
	/// arrows that scroll the row, the new robot button, and the dialog that offers the tutorial.
	/// A slot clicked asks the garage to select its robot, a name typed in a slot renames it, the
	/// object that a slot's toggle button toggles is its name field, and the new robot button opens
	/// the new robot options.
	/// </summary>
	internal sealed class GarageView : MonoBehaviour, IChainListener, IInitialize
	{
		public GameObject garageSlotPrefab;

		public Transform garageSlotParent;

		public Transform garageSlotPosition;

		public UIWidget garageSlotWidthSpriteHelper;

		public UIWidget arrowSprite;

		public UIButton leftArrow;

		public UIButton rightArrow;

		public UISlider scrollBar;

		public Transform newRobotOptionTransform;

		public float Margin;

		public float newRobotOptionOffset;

		public float newRobotOptionHiddenRightArrowOffset;

		public GameObject tutorialDialog;

		private float scrollSpeed;

		[Inject]
		internal GarageMediator Mediator { private get; set; }

		[Inject]
		internal IContainer Container { private get; set; }

		[Inject]
		internal GarageSlotController2 Slots { private get; set; }

		[Inject]
		internal ICommandFactory CommandFactory { private get; set; }

		public void OnDependenciesInjected()
		{
			Slots.BindView(this);
			Mediator.SetGarageView(this);
		}

		public void Listen(object message)
		{
			if (message is uint)
			{
				Slots.SelectSlot((uint)message);
			}
			else if (message is string)
			{
				Slots.SubmitRobotName((string)message);
			}
			else if (message is GameObject)
			{
				GameObject nameField = (GameObject)message;
				nameField.SetActive(!nameField.activeSelf);
				Slots.OnNameInputToggled(nameField, nameField.activeSelf);
			}
			else if (message is ButtonType && (ButtonType)message == ButtonType.OpenNewRobotOptions)
			{
				CommandFactory.Build<NewRobotOptionsCommand>().Execute();
			}
		}

		public void SetSliderOnChangeCallback(EventDelegate callback)
		{
			EventDelegate.Add(scrollBar.onChange, callback);
		}

		public void SetArrowButtonCallbacks(EventDelegate onLeft, EventDelegate onRight)
		{
			EventDelegate.Add(leftArrow.onClick, onLeft);
			EventDelegate.Add(rightArrow.onClick, onRight);
		}

		public void SetScrollSpeed(float speed)
		{
			scrollSpeed = speed;
		}

		public void ForceUpdateSliderValue(float value)
		{
			scrollBar.value = value;
		}

		public void SetLeftArrowActive(Vector3 position, bool active)
		{
			leftArrow.transform.localPosition = position;
			leftArrow.gameObject.SetActive(active);
		}

		public void SetRightArrowActive(Vector3 position, bool active)
		{
			rightArrow.transform.localPosition = position;
			rightArrow.gameObject.SetActive(active);
		}

		public void HideArrows()
		{
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
		}

		public void SetNewRobotButtonPosition(Vector3 position)
		{
			newRobotOptionTransform.localPosition = position;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		/// <summary>
		/// Offers the tutorial; the choice goes to the callback.
		/// </summary>
		public IEnumerator AskTutorialDialog(Action<ConfirmChoice> callback)
		{
			return GuiViewFactory.BindDialog(tutorialDialog, Container).LoadAsync(callback);
		}

		/// <summary>
		/// The mouse wheel over the row scrolls it.
		/// </summary>
		private void OnScroll(float delta)
		{
			scrollBar.value = Mathf.Clamp01(scrollBar.value - delta * scrollSpeed);
		}
	}
}
