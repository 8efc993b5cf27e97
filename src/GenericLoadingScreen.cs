using UnityEngine;

/// <summary>
/// The loading screen: its message, an optional progress slider, an optional further message
/// and the opacity of its background.
/// </summary>
public sealed class GenericLoadingScreen : MonoBehaviour
{
	public UILabel label;

	public UISlider slider;

	public UILabel additionalMessageLabel;

	public GameObject additionalMessageContainer;

	public UIWidget background;

	public string text
	{
		get
		{
			return label.text;
		}
		set
		{
			label.text = value;
		}
	}

	public float BackgroundOpacity
	{
		get
		{
			return background.alpha;
		}
		set
		{
			background.alpha = value;
		}
	}
}
