/*
 * Turns a click into a RecyclerActionData signal that carries the configured action type and
 * bubbles it up from this transform.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.Recycler
{
    sealed class RecyclerDoActionButton : MonoBehaviour
    {
        public RecyclerActionType actionType;

        BubbleSignal<IChainRoot> _bubbleSignal;

        void Start()
        {
            // The signal is created in Start, so OnClick needs Start to have run first.
            _bubbleSignal = new BubbleSignal<IChainRoot>(this.transform);
        }

        public void OnClick()
        {
            RecyclerActionData actionSignal = new RecyclerActionData()
            {RecyclerAction = actionType};

            _bubbleSignal.Dispatch<RecyclerActionData>(actionSignal);
        }
    }
}
