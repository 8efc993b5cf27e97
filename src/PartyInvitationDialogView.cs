using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The dialog that invites the player into a party: the inviter's name and avatar, with the
/// buttons that answer. Messages for its buttons go down its chain.
/// </summary>
internal sealed class PartyInvitationDialogView : MonoBehaviour
{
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
		new SignalChain(transform).DeepBroadcast(message);
	}
}
