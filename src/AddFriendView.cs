using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The window that invites a player to be a friend: the name field, the invite, close and dismiss
/// buttons and the error label. Messages from its components go to the presenter; the
/// presenter's go down to the components, or up to the screen.
/// </summary>
internal sealed class AddFriendView : MonoBehaviour, IChainRoot, IChainListener
{
	public GameObject inviteFriendButton;
	public GameObject closeFriendInvitationButton;
	public GameObject dismissButton;
	public GameObject playerNameTextField;
	public GameObject errorLabel;

	private AddFriendPresenter _controller;

	public void InjectController(AddFriendPresenter controller)
	{
		_controller = controller;
	}

	/// <summary>
	/// What reaches the window before its installer has given it a presenter is not for it.
	/// </summary>
	public void Listen(object message)
	{
		if (_controller != null)
			_controller.OnGenericMessage(message);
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
