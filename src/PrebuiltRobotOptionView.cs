using Mothership;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// One list of choices of the prebuilt robot screen (the robot classes, or the parts of one
/// category): a button per option, the first one picked when the options change, and each click
/// passed to the panel.
/// </summary>
internal sealed class PrebuiltRobotOptionView : MonoBehaviour
{
	public UIButton[] optionButtons = new UIButton[0];
	public PrebuiltRobotOption selectedOption;

	[Inject]
	internal PrebuiltRobotPanel Panel { private get; set; }

	private FasterList<PrebuiltRobotOption> _options = new FasterList<PrebuiltRobotOption>();

	public void SetOptions(FasterList<PrebuiltRobotOption> options)
	{
		_options = options;
		for (int i = 0; i < optionButtons.Length; i++)
		{
			bool used = i < options.Count;
			optionButtons[i].gameObject.SetActive(used);
			if (used)
			{
				UILabel label = optionButtons[i].GetComponentInChildren<UILabel>();
				if (label != null)
				{
					label.text = StringTableBase<StringTable>.Instance.GetString(options[i].strKey);
				}
			}
		}
		ResetOptions();
	}

	public void ResetOptions()
	{
		selectedOption = _options.Count > 0 ? _options[0] : null;
	}

	/// <summary>
	/// Called by the option's button with its index.
	/// </summary>
	public void SelectOption(int index)
	{
		if (index < 0 || index >= _options.Count)
		{
			return;
		}
		selectedOption = _options[index];
		Panel.OnOptionSelected(selectedOption);
	}
}
