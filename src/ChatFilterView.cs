using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The chat's channel filter: a popup list of channels and its label. Chat events from the chat
/// reach the presenter; the presenter's choices go up to the chat view.
/// </summary>
class ChatFilterView : MonoBehaviour, IChainListener
{
	public UIPopupList popupList;
	public UILabel popupListLabel;

	[Inject]
	internal ChatFilterPresenter presenter { private get; set; }

	public void Listen(object message)
	{
		// Messages that are not a Payload are ignored.
		if (message is Payload)
		{
			presenter.HandleCommand((Payload)message);
		}
	}

	public void Dispatch(Payload.ChatEventType type, object data)
	{
		new SignalChain(transform).Send(new Payload(type, data));
	}
}
