/*
 * Connects a social GUI object to its SocialPresenter. Incoming chain messages and each frame's
 * mouse check go to the presenter, and broadcasts travel down the transform tree.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Social
{
	internal class SocialGUIView : MonoBehaviour, IChainListener, IChainRoot, PopupSignal
	{
		private SocialPresenter _controller;

		private SignalChain _signal;

		private void Awake()
		{
			_signal = new SignalChain(transform);
		}

		/// <summary>
		/// Must run before the first Update or Listen, since both call through _controller.
		/// </summary>
		public void InjectController(SocialPresenter controller)
		{
			_controller = controller;
		}

		public void Listen(object message)
		{
			_controller.HandleMessage(message);
		}

		public void DeepBroadcast<T>(T message)
		{
			_signal.DeepBroadcast(message);
		}

		private void Update()
		{
			_controller.HandleMouseClick();
		}
	}
}
