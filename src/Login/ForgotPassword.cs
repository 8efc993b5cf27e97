/*
 * On click, dispatches StringKeys.TextKey5 through a BubbleSignal that Start creates for this
 * transform.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Login
{
	public class ForgotPassword : MonoBehaviour
	{
		private BubbleSignal<Login> _signal;

		private void Start()
		{
			_signal = new BubbleSignal<Login>(transform);
		}

		private void OnClick()
		{
			_signal.TargetedDispatch (StringKeys.TextKey5);
		}
	}
}
