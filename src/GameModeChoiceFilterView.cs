using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The view where the player filters the game modes to choose from; the game modes are loaded
/// when it is shown. Only the game's owner may open the dropdown; a choice goes up the screen's
/// chain as a status.
/// </summary>
internal sealed class GameModeChoiceFilterView : MonoBehaviour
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
