using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// The window that invites a player into the clan: the name field, the invite, close and
	/// dismiss buttons and the error label. Messages from its components go to the presenter; the
	/// presenter's go down to the components, or up to the screen.
	/// </summary>
	internal sealed class ClanInvitationView : MonoBehaviour, IChainRoot, IChainListener
	{
		public GameObject inviteClanButton;
		public GameObject closeClanInvitationButton;
		public GameObject dismissSuccesfulPopupButton;
		public GameObject playerNameTextField;
		public GameObject errorLabel;

		private ClanInvitePresenter _controller;

		public void InjectController(ClanInvitePresenter controller)
		{
			_controller = controller;
		}

		public void Listen(object message)
		{
			_controller.OnMessage(message);
		}

		public void BroadcastDownGenericMessage(GenericComponentMessage message)
		{
			new SignalChain(transform).DeepBroadcast(message);
		}

		public void BubbleUpGenericMessage(GenericComponentMessage message)
		{
			new BubbleSignal<IChainRoot>(transform.parent).Dispatch(message);
		}
	}
}
