using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.CustomGames
{
	/// <summary>
	/// The panel of one team of the custom game: the icons of its players, laid out under a grid,
	/// the large avatar and the party menus. Messages from its icons go to the team presenter.
	/// </summary>
	internal class CustomGameTeamView : MonoBehaviour, IChainListener
	{
		public CustomGameTeamChoice TeamRepresentation;
		/// <summary>
		/// The icon that follows the pointer while a player is dragged out of this team.
		/// </summary>
		public GameObject DragIconToDisplay;
		public UIGrid iconGrid;
		public GameObject largePlayerAvatar;
		public GameObject partyInviteWindow;
		/// <summary>
		/// The players that the invite window lists, loaded again each time it opens.
		/// </summary>
		internal BrawlInfo invitablePlayers;

		private CustomGameTeamPresenter _controller;
		private SignalChain _signal;

		public void InjectController(CustomGameTeamPresenter controller)
		{
			_controller = controller;
		}

		public void BuildSignalAndBubble()
		{
			_signal = new SignalChain(transform);
		}

		public void Listen(object message)
		{
			_controller.HandleMessage(message);
		}

		public void Broadcast<T>(T message)
		{
			_signal.Broadcast(message);
		}

		public void DeepBroadcast<T>(T message)
		{
			_signal.DeepBroadcast(message);
		}

		public PartyIconView[] GetExistingIconList()
		{
			return iconGrid.GetComponentsInChildren<PartyIconView>(true);
		}

		public void AnchorIconList(PartyIconView[] icons)
		{
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i].transform.parent = iconGrid.transform;
			}
			iconGrid.Reposition();
		}

		public void SetLargePlayerAvatar(bool large)
		{
			largePlayerAvatar.SetActive(large);
		}

		/// <summary>
		/// Asks the party's popup menu to open at the widget with the given items for the player.
		/// </summary>
		public void ShowContextMenuForCustomGame(UIWidget widget, string playerName, PartyPopupMenuItems items)
		{
			_signal.Send(new WidgetMenuBinding(widget, playerName, items));
		}

		/// <summary>
		/// Opens the window that invites a player into the party, at the empty slot clicked, and
		/// loads its list.
		/// </summary>
		public void ShowPartyInviteForCustomGame(UIWidget widget)
		{
			partyInviteWindow.transform.position = widget.transform.position;
			partyInviteWindow.SetActive(true);
			invitablePlayers.Initialize(delegate { }, ErrorReporter.pdf);
		}
	}
}
