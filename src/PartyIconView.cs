using UnityEngine;

/// <summary>
/// The icon of one slot of a custom game's team, taken from the pool of icons and activated for
/// its slot.
/// </summary>
internal sealed class PartyIconView : MonoBehaviour
{
	private int? positionIndex;

	public void Activate(int? slotIndex)
	{
		positionIndex = slotIndex;
		gameObject.SetActive(true);
	}

	public int? GetPositionIndex()
	{
		return positionIndex;
	}
}
