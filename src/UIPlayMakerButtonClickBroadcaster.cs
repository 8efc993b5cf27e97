/*
 * On click, bubbles this component from its transform up toward an IChainRoot; OnClick relies on
 * Start having created the signal.
 */
using UnityEngine;
using Svelto.SignalChain;

public sealed class UIPlayMakerButtonClickBroadcaster : MonoBehaviour
{
    public string eventName;

    private BubbleSignal<IChainRoot> _bubbleSignal;

    public UIPlayMakerButtonClickBroadcaster() { }

    private void Start()
    {
        _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
    }

    public void OnClick()
    {
        _bubbleSignal.Dispatch<UIPlayMakerButtonClickBroadcaster>(this);
    }
}
