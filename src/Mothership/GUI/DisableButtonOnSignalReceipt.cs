/*
 * Toggles every UIButton on this GameObject from chain signals: PlaceholderType disables them,
 * MouseEnabledMessage re-enables them, and any other signal type is ignored.
 */
using UnityEngine;
using Svelto.SignalChain;

namespace Mothership.GUI
{
	public class DisableButtonOnSignalReceipt : MonoBehaviour, IChainListener
	{
		private UIButton[] _buttons;

		public void Awake()
		{
			// Buttons are cached once here, so Listen relies on Awake having run first.
			_buttons = GetComponents<UIButton>();
		}

		public void Listen(object signal)
		{
			var t = signal.GetType();

			if (t == typeof(PlaceholderType)) {
				for (var i = 0; i < _buttons.Length; i++) {
					_buttons[i].isEnabled = false;
				}
			} else if (t == typeof(MouseEnabledMessage)) {
				for (var i = 0; i < _buttons.Length; i++) {
					_buttons[i].isEnabled = true;
				}
			}
		}
	}
}
