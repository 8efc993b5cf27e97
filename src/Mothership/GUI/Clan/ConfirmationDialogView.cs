using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// A confirmation dialog of the clan screen. Messages from its buttons go to its controller.
	/// </summary>
	internal sealed class ConfirmationDialogView : MonoBehaviour, IChainListener
	{
		/// <summary>
		/// The name that the dialog's messages are addressed by.
		/// </summary>
		public string viewName;

		private ConfirmationController _controller;

		public void InjectController(ConfirmationController controller)
		{
			_controller = controller;
		}

		public void Listen(object message)
		{
			_controller.HandleMessage(message);
		}
	}
}
