using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// A text input of the clan screens: each change of its text goes up as a clan message of its
	/// type that carries the text, as a click of DispatchClanMessageOnClick does.
	/// </summary>
	internal sealed class DispatchClanMessageOnChange : MonoBehaviour
	{
		public SocialMessageType messageType;

		private void Start()
		{
			UIInput input = GetComponent<UIInput>();
			EventDelegate.Add(input.onChange, () => new BubbleSignal<IChainRoot>(transform).Dispatch(new SocialMessage(messageType, input.value, null)));
		}
	}
}
