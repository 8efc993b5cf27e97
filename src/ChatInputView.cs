using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The chat's text entry, with the placeholder shown while it is empty. Chat events reach the
/// presenter; what the player types and submits goes up to the chat view.
/// </summary>
class ChatInputView : MonoBehaviour, IChainListener
{
	/// <summary>
	/// The label shown in the entry while nothing is typed.
	/// </summary>
	public class Placeholder : MonoBehaviour
	{
		public UILabel placeholder;
	}

	public UIInput input;
	public Placeholder placeholder;

	[Inject]
	internal ChatInputPresenter presenter { private get; set; }

	public void Listen(object message)
	{
		// Messages that are not a Payload are ignored.
		if (message is Payload)
		{
			presenter.HandleChatEvent((Payload)message);
		}
	}

	private void Start()
	{
		EventDelegate.Add(input.onSubmit, presenter.SubmitMessage);
	}

	/// <summary>
	/// What the player types goes up to the chat window.
	/// </summary>
	public void Bubble(Payload payload)
	{
		new BubbleSignal<IChainRoot>(transform).Dispatch(payload);
	}
}
