/*
 * Takes bubbled TimeValue scroll data and lowers the scrollbar by its amount times scrollSpeed, so
 * 0.1 at speed 2 subtracts 0.2.
 */
using UnityEngine;
using Svelto.SignalChain;

internal class UIScrollBubbleRoot : MonoBehaviour, IScrollChainRoot, IChainListener
{
    public UISlider scrollbar;
    public float scrollSpeed = 1.0f;

    public void Listen(object data)
    {
        if(data is TimeValue)
        {
            TimeValue scrollData = (TimeValue)data;
            
            scrollbar.value -= scrollData.Seconds * scrollSpeed;
        }
    }
}
