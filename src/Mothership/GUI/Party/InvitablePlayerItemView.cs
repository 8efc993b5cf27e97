using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Party
{
	/// <summary>
	/// A row of the list of players that can be invited to the party: the player's name and
	/// avatar, and the invite button. Messages of its components go to its presenter; an invite
	/// goes up to the panel that holds the list (the party's, or the custom game's).
	/// </summary>
	internal sealed class InvitablePlayerItemView : MonoBehaviour, IChainRoot, IChainListener
	{
		public UILabel playerName;
		public UITexture playerAvatar;
		public GameObject inviteButton;

		private InvitablePlayerPresenter presenter;

		public void SetPresenter(InvitablePlayerPresenter presenter)
		{
			this.presenter = presenter;
		}

		public void Listen(object message)
		{
			if (this.presenter != null)
			{
				this.presenter.OnComponentMessage(message);
			}
		}

		public void Bubble(object message)
		{
			new BubbleSignal<IChainRoot>(transform.parent).Dispatch(message);
		}
	}
}
