using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The icon of one slot of a custom game's team, taken from the pool of icons and activated for
/// its slot. Its party icon, the view shared with the party panel, shows the slot's player and
/// sends its clicks; it gets its presenter as the hub's factory builds the icon.
/// </summary>
internal sealed class PartyIconView : MonoBehaviour
{
	private int? positionIndex;

	[Inject]
	internal IContainer Container
	{
		set { GetComponent<Mothership.GUI.Party.PartyMemberIconView>().SetPresenter(value.Inject(new PartyMemberIconController())); }
	}

	public void Activate(int? slotIndex)
	{
		positionIndex = slotIndex;
		GetComponent<Mothership.GUI.Party.PartyMemberIconView>().index = slotIndex.Value;
		gameObject.SetActive(true);
	}

	public int? GetPositionIndex()
	{
		return positionIndex;
	}
}
