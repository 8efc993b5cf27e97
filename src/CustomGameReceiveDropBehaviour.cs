using Mothership.GUI.CustomGames;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// A slot of a custom game team that a player's icon can be dropped on. A drop from the other team
/// asks the party to move that player here: the moving player's index in their team, the index of
/// this slot, and whether the player comes from the first team.
/// </summary>
internal sealed class CustomGameReceiveDropBehaviour : MonoBehaviour
{
	private BubbleSignal<CustomGamePartyGUIView> _signal;

	/// <summary>
	/// The icon may have moved under another panel, so the signal is built again from where it is.
	/// </summary>
	public void RebuildBubbleSignal()
	{
		_signal = new BubbleSignal<CustomGamePartyGUIView>(transform);
	}

	/// <summary>
	/// NGUI sends OnDrop by message with the object that was dropped here.
	/// </summary>
	void OnDrop(GameObject dropped)
	{
		CustomGameProvideDragObjectBehaviour source = dropped.GetComponent<CustomGameProvideDragObjectBehaviour>();
		CustomGameProvideDragObjectBehaviour target = GetComponent<CustomGameProvideDragObjectBehaviour>();
		if (source == null || target == null || source.isTeamA == target.isTeamA)
		{
			return;
		}
		_signal.TargetedDispatch(new RetryPolicy(source.slotIndex, target.slotIndex, source.isTeamA));
	}
}
