/*
 * Bubbles each scroll delta, wrapped in a TimeValue, toward an IScrollChainRoot, creating the
 * signal on the first scroll.
 */
using UnityEngine;
using Svelto.SignalChain;

internal class UIScrollBubble : MonoBehaviour
{
    BubbleSignal<IScrollChainRoot> _bubble;

    private void OnScroll(float delta)
    {
        if (_bubble == null)
        {
            _bubble = new BubbleSignal<IScrollChainRoot>(transform);
        }
        
        _bubble.Dispatch(new TimeValue(delta));
    }
}
