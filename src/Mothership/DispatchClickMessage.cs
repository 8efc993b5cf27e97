/*
 * Sends a ButtonClicked GenericComponentMessage with a looked-up string and an empty string on
 * each click, as a targeted dispatch bubbling up toward a ButtonChainRoot.
 */
using UnityEngine;
using Svelto.SignalChain;
using Robocraft.GUI;

namespace Mothership
{
    internal class DispatchClickMessage : MonoBehaviour
    {
        BubbleSignal<ButtonChainRoot> _bubble;

        public void Awake()
        {
            _bubble = new BubbleSignal<ButtonChainRoot>(transform);            
        }
        
        void OnClick()
		{
            _bubble.TargetedDispatch<GenericComponentMessage>(new GenericComponentMessage(MessageType.ButtonClicked, StringLookup.Lookup(1458710519), string.Empty));
        }
    }
}
