using Robocraft.GUI;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// A button of the clan screens: the messages that reach it go to its presenter, which enables
	/// or disables it.
	/// </summary>
	internal sealed class ButtonView : MonoBehaviour, IChainListener
	{
		private ClanButtonPresenter _controller;

		public void InjectController(ClanButtonPresenter controller)
		{
			_controller = controller;
		}

		public void Listen(object message)
		{
			if (message is GenericComponentMessage)
				_controller.OnComponentMessage((GenericComponentMessage)message);
		}

		public void SetButtonActive(bool active)
		{
			GetComponent<UIButton>().isEnabled = active;
		}
	}
}
