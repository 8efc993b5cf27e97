using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Party
{
	/// <summary>
	/// The party panel: its layout for each screen, the area that the invite drop-down opens in,
	/// and the signal chain between the mediator and the panel's parts. Messages from the parts go
	/// to the mediator.
	/// </summary>
	internal class PartyGUIView : MonoBehaviour, IChainRoot, IChainListener
	{
		public PartyGUIStyle[] styles = new PartyGUIStyle[0];
		public UIWidget panelBounds;
		public int panelHeight;
		public UIWidget inviteDropDownArea;

		private PartyGUIMediator _controller;
		private SignalChain _signal;

		public void InjectController(PartyGUIMediator controller)
		{
			_controller = controller;
			controller.SetView(this);
		}

		public void BuildSignal()
		{
			_signal = new SignalChain(transform);
		}

		public void Listen(object message)
		{
			_controller.OnPartyButtonClicked(message);
		}

		public void Broadcast<T>(T message)
		{
			_signal.Broadcast(message);
		}

		public void DeepBroadcast<T>(T message)
		{
			_signal.DeepBroadcast(message);
		}
	}
}
