using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The prebuilt robot screen: the list of robot classes, one list per part category, the colour
/// swatches and where the loading icon shows. Its buttons go to the panel.
/// </summary>
internal sealed class PrebuiltRobotView : MonoBehaviour, IInitialize, IChainListener
{
	public PrebuiltRobotOptionView ClassContainer;
	public PrebuiltRobotOptionView[] CategoriesContainer = new PrebuiltRobotOptionView[0];
	public UIWidget[] colorSwatches = new UIWidget[0];
	public Vector3 loadingIconPosition;

	[Inject]
	internal PrebuiltRobotPanel Panel { private get; set; }

	public void OnDependenciesInjected()
	{
		Panel.SetRobotView(this);
	}

	public void Listen(object message)
	{
		if (message is ButtonType)
		{
			Panel.HandleButton((ButtonType)message);
		}
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void ShowColors(ColorSchemeData[] colours)
	{
		for (int i = 0; i < colorSwatches.Length; i++)
		{
			bool used = i < colours.Length;
			colorSwatches[i].gameObject.SetActive(used);
			if (used)
			{
				colorSwatches[i].color = colours[i].GetPrimaryColor();
			}
		}
	}
}
