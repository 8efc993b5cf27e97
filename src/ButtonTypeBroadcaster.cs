using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// A button that, when clicked, sends its ButtonType to the nearest listener at or above it.
/// </summary>
internal sealed class ButtonTypeBroadcaster : MonoBehaviour
{
	public ButtonType buttonType;

	private void OnClick()
	{
		new BubbleSignal<IChainListener>(transform).Dispatch(buttonType);
	}
}
