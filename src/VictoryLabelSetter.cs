using UnityEngine;

/// <summary>
/// Puts the text of the end of a battle, victory or defeat, on the label of its banner.
/// </summary>
internal sealed class VictoryLabelSetter : MonoBehaviour
{
	public UILabel label;

	public void SetVictoryLabel(string text)
	{
		label.text = text;
	}
}
