/*
 * Sends a targeted BubbleSignal<Login>, built from this transform in Start, carrying
 * StringKeys.TextKey4 when clicked.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Login
{
	public class LoginButton : MonoBehaviour
	{
		BubbleSignal<Login> _signal;

		private void Start()
		{
			_signal = new BubbleSignal<Login>(transform);
		}

		private void OnClick()
		{
			_signal.TargetedDispatch(StringKeys.TextKey4);
		}
	}
}
