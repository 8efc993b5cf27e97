/*
 * Turns a click on a party member widget into PartyIconClickArgs, sent up the transform hierarchy
 * as a signal targeted at PartyGUIView.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Party
{
	public class PartyMemberClickForwarder : MonoBehaviour
	{
		public int index = -1;
		public UIWidget button;

		private BubbleSignal<PartyGUIView> _bubble;

		private void Start()
		{
			_bubble = new BubbleSignal<PartyGUIView>(transform);
		}

		public void OnClick()
		{
			MouseButton mouseButton;
			// Touch ID -1 becomes left, -2 becomes right, and any other ID becomes middle.
			switch (UICamera.currentTouchID)
			{
				case -1:
					mouseButton = MouseButton.LEFT;
					break;
				case -2:
					mouseButton = MouseButton.RIGHT;
					break;
				default:
					mouseButton = MouseButton.MIDDLE;
					break;
			}
			_bubble.TargetedDispatch<PartyIconClickArgs>(new PartyIconClickArgs(PartyIconState.MemberShowAvatar, button, index, mouseButton, string.Empty));
		}

		/// <summary>
		/// Both dispatch paths need Start to have run first, because _bubble is only created there.
		/// </summary>
		public void Dispatch(object a)
		{
			_bubble.TargetedDispatch(a);
		}
	}
}
