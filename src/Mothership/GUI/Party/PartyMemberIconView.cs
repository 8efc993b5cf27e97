using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Party
{
	/// <summary>
	/// The icon of a party member's slot on the party panel or a custom game's team: the member's
	/// name, avatar and leader crown, shown as its state reads. The party's events go to its
	/// presenter, and a click goes up to the panel or team with the slot's state and the member's
	/// name.
	/// </summary>
	internal sealed class PartyMemberIconView : MonoBehaviour, ISharedPartyIcon, IChainListener
	{
		public int index;
		public UIWidget button;
		public UILabel nameLabel;
		public UITexture avatar;
		public GameObject leaderCrown;

		private PartyIconState state;
		private PartyIconBase presenter;

		public void SetPresenter(PartyIconBase iconPresenter)
		{
			presenter = iconPresenter;
			iconPresenter.SetIcon(this);
		}

		public void Listen(object message)
		{
			presenter.HandlePartyEvent(message);
		}

		private void OnClick()
		{
			new BubbleSignal<IChainListener>(transform.parent).Dispatch(new PartyIconClickArgs(state, button, index, MouseButton.LEFT, nameLabel.text));
		}

		public int GetPositionIndex()
		{
			return index;
		}

		public bool CanDrag()
		{
			return false;
		}

		public void ShowLeaderStatus(bool show)
		{
			leaderCrown.SetActive(show);
		}

		public void ChangeIconStatus(PartyIconState iconState)
		{
			state = iconState;
		}

		public void AssignAvatarTexture(Texture texture)
		{
			avatar.mainTexture = texture;
		}

		public Texture FetchCurrentAvatarTexture()
		{
			return avatar.mainTexture;
		}

		public bool SlotIsAvailable()
		{
			return state == PartyIconState.AddMemberState;
		}

		public bool IsBlockedFromInteraction()
		{
			return presenter.IsIconHidden();
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void SetPlayerName(string name)
		{
			nameLabel.text = name;
		}
	}
}
