using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// A check box of the robot's settings: its button, its text and the mark shown while it is
	/// checked. A disabled check box shows its text in the given colour and cannot be clicked.
	/// </summary>
	internal sealed class CheckBoxSetting : MonoBehaviour
	{
		public UIButton checkBoxButton;
		public UILabel checkBoxText;
		public GameObject checkMark;

		private bool _checked;

		public bool CheckStateAsBool()
		{
			return _checked;
		}

		public void SetState(bool isChecked)
		{
			_checked = isChecked;
			checkMark.SetActive(isChecked);
		}

		public void EnableCheckbox(bool isEnabled, Color textColor)
		{
			checkBoxButton.isEnabled = isEnabled;
			checkBoxText.color = textColor;
		}

		/// <summary>
		/// NGUI sends OnClick by message when the check box is clicked.
		/// </summary>
		void OnClick()
		{
			SetState(!_checked);
		}
	}
}
