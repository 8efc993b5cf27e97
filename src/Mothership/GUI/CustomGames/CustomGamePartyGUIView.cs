using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.CustomGames
{
	/// <summary>
	/// The party panel of the custom game: one or two team panels, the drag and drop hint and the
	/// indicator that the party is waiting. Its layout follows the screen it is on. Messages from
	/// its parts go to the party presenter; the presenter's messages go to the parts.
	/// </summary>
	internal class CustomGamePartyGUIView : MonoBehaviour, IChainRoot, IChainListener
	{
		internal enum PartyStyle
		{
			Default,
			Garage,
			BuildMode,
			CustomGame
		}

		public GameObject teamsPanel;
		public GameObject secondTeamPanel;
		public GameObject dragAndDropText;
		public GameObject yourPartyIsWaitingIndicator;
		/// <summary>
		/// The panel's position under each style, in the order of PartyStyle.
		/// </summary>
		public Vector3[] stylePositions = new Vector3[0];

		private CustomGamePartyPresenter _controller;
		private SignalChain _signal;

		public void InjectController(CustomGamePartyPresenter controller)
		{
			_controller = controller;
		}

		public void BuildSignal()
		{
			_signal = new SignalChain(transform);
		}

		public void Listen(object message)
		{
			_controller.OnPartyMessageReceived(message);
		}

		public void Broadcast<T>(T message)
		{
			_signal.Broadcast(message);
		}

		public void DeepBroadcast<T>(T message)
		{
			_signal.DeepBroadcast(message);
		}

		public void ShowTeamsPanel()
		{
			teamsPanel.SetActive(true);
		}

		public void HideTeamsPanel()
		{
			teamsPanel.SetActive(false);
		}

		public void DragAndDropTextIsAvailable(bool available)
		{
			dragAndDropText.SetActive(available);
		}

		public void SetYourPartyIsWaitingIndicatorVisibility(bool visible)
		{
			yourPartyIsWaitingIndicator.SetActive(visible);
		}

		/// <summary>
		/// A Pit game has one team, so the second team's panel is hidden.
		/// </summary>
		public void ApplyStyle(int teamCount, PartyStyle style)
		{
			secondTeamPanel.SetActive(teamCount > 1);
			if ((int)style < stylePositions.Length)
			{
				transform.localPosition = stylePositions[(int)style];
			}
		}
	}
}
