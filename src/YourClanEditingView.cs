using Mothership;
using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The view where a clan's leader edits its name, type and avatar: the messages of its components
/// go to the edit presenter, the presenter's go down to the components, and its clan messages go
/// to the section that it sits on.
/// </summary>
internal sealed class YourClanEditingView : MonoBehaviour, IChainRoot, IChainListener
{
	private ClanEditPresenter _controller;

	public void InjectController(ClanEditPresenter controller)
	{
		_controller = controller;
	}

	public void Listen(object message)
	{
		if (message is GenericComponentMessage)
			_controller.OnGenericMessage((GenericComponentMessage)message);
	}

	public void DispatchGenericMessage(GenericComponentMessage message)
	{
		new SignalChain(transform).DeepBroadcast(message);
	}

	public void BubbleUpSocialMessage(SocialMessage message)
	{
		new SignalChain(transform).Send(message);
	}
}
