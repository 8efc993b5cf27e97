using UnityEngine;

/// <summary>
/// The labels of a slider row of the custom game options; the value label shows the slider's value.
/// </summary>
internal sealed class CustomGameOptionSliderLabels : MonoBehaviour
{
	public UILabel ValueLabel;
}
