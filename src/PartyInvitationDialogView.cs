using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The dialog that invites the player into a party: the inviter's name and avatar, with the
/// buttons that answer. What reaches it goes to its presenter; the answer goes up to the party
/// panel that holds it, the platoon's or the custom game's.
/// </summary>
internal sealed class PartyInvitationDialogView : MonoBehaviour, IChainListener
{
	private PartyInvitationPresenter presenter;

	public void InjectController(PartyInvitationPresenter controller)
	{
		presenter = controller;
	}

	public void Listen(object message)
	{
		presenter.OnMessageReceived(message);
	}

	public UILabel inviterNameLabel;

	public UITexture inviterAvatar;

	public void SetInviterName(string inviterName)
	{
		inviterNameLabel.text = inviterName;
	}

	public void SetInviterAvatar(Texture2D avatar)
	{
		inviterAvatar.mainTexture = avatar;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void DispatchMessage(object message)
	{
		new BubbleSignal<IChainRoot>(transform).Dispatch(message);
	}
}
