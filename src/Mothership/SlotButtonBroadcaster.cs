using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The button of a garage slot: a click sends the slot's robot to the listener, the garage.
	/// </summary>
	internal sealed class SlotButtonBroadcaster : MonoBehaviour
	{
		public Transform listener;

		internal uint loadoutId;

		private void OnClick()
		{
			new SignalChain(listener).Send(loadoutId);
		}
	}
}
