using Mothership.GUI.CustomGames;
using UnityEngine;

/// <summary>
/// Lets a player's icon in a custom game team be dragged to the other team. While it is dragged,
/// the team's drag icon follows the pointer; the slot it is dropped on reads where it came from.
/// </summary>
internal sealed class CustomGameProvideDragObjectBehaviour : MonoBehaviour
{
	public int slotIndex { get; private set; }
	public bool isTeamA { get; private set; }
	public PartyIconView icon { get; private set; }

	private GameObject _dragIcon;

	public void Configure(int slotIndex, bool isTeamA, PartyIconView icon, GameObject dragIcon)
	{
		this.slotIndex = slotIndex;
		this.isTeamA = isTeamA;
		this.icon = icon;
		_dragIcon = dragIcon;
	}

	/// <summary>
	/// NGUI sends OnDragStart, OnDrag and OnDragEnd by message while the icon is dragged.
	/// </summary>
	void OnDragStart()
	{
		if (_dragIcon != null)
		{
			_dragIcon.SetActive(true);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (_dragIcon != null)
		{
			_dragIcon.transform.position = UICamera.lastHit.point;
		}
	}

	void OnDragEnd()
	{
		if (_dragIcon != null)
		{
			_dragIcon.SetActive(false);
		}
	}
}
