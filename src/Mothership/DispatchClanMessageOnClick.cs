using Svelto.SignalChain;
using UnityEngine;
// dispatches clan message with custom message tag in button on click.
namespace Mothership
{
	internal sealed class DispatchClanMessageOnClick: MonoBehaviour
	{		
		public string extraData;
		
		public SocialMessageType messageType;

		private SocialMessage _message;
		
		private BubbleSignal<IChainRoot> _bubble;

		private void Start ()
		{			
			// The message is built once in Start, so later changes to extraData or messageType are
			// not sent.
			_message = new SocialMessage (messageType, extraData, null);
		}

		private void OnClick ()
		{			
			_bubble = new BubbleSignal<IChainRoot> (transform);
			_bubble.Dispatch<SocialMessage> (_message);
		}
	}
}
