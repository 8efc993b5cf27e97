using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The dropdown of the maps that a custom game may be played on, with the label of the chosen
/// one. Only the game's owner may open it; a choice goes up the screen's chain as a status.
/// </summary>
internal sealed class MapChoiceFilterView : MonoBehaviour
{
	public UIPopupList popupList;

	public UILabel popupListLabel;

	public void SetDropDownAvailable(bool available)
	{
		popupList.enabled = available;
	}

	public void Dispatch(StatusInfo.ResultCode code, string detail)
	{
		new BubbleSignal<IChainRoot>(transform).Dispatch(new StatusInfo(code, detail));
	}
}
