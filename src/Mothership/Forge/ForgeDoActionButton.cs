/*
 * On click, bubbles a ForgeActionHolder carrying the inspector-set action type up the transform
 * hierarchy, where chain listeners such as ForgeCartListener can handle it.
 */
using UnityEngine;
using Svelto.SignalChain;

namespace Mothership.Forge
{
    internal sealed class ForgeDoActionButton : MonoBehaviour
    {
        BubbleSignal<IChainRoot> _bubbleSignal;

        public ForgeActionType actionType;

        void Start()
        {
            _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
        }

        public void OnClick()
        {
            ForgeActionHolder msg = new ForgeActionHolder();
            msg.actionType = actionType;
            _bubbleSignal.Dispatch(msg);
        }
    }
}
