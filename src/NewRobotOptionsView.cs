using UnityEngine;

/// <summary>
/// The options offered for a new robot: the additional option is shown only when it is enabled,
/// and the players of the adjusted test group see the adjusted layout.
/// </summary>
internal sealed class NewRobotOptionsView : MonoBehaviour
{
	public GameObject additionalNewOption;

	public GameObject adjustedLayout;

	public GameObject defaultLayout;

	public void Show(bool enableAdditionalNewOption, bool isAdjustedGroup)
	{
		gameObject.SetActive(true);
		additionalNewOption.SetActive(enableAdditionalNewOption);
		adjustedLayout.SetActive(isAdjustedGroup);
		defaultLayout.SetActive(!isAdjustedGroup);
	}
}
