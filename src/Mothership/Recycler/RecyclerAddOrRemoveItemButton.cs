/*
 * Turns presses on a cube cell's add or subtract button into cart messages bubbled up toward the
 * IChainRoot. Adding sends a CubeTypeEntry2 and removing sends a CubeStock. Each message carries
 * the parent CubeCellWidget's cube type and an amount of 1, or 10 while LeftControl is held. A
 * plain click sends one message, while holding past timeBeforeAutomaticallyChangingCount sends
 * repeats that speed up. OnPress starts and stops a hold, Update sends the repeats, and OnClick is
 * skipped when the hold already sent messages.
 */
using Svelto.SignalChain;

using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class RecyclerAddOrRemoveItemButton : MonoBehaviour
    {
        public bool isAddButton;
        public float timeBeforeAutomaticallyChangingCount = 1.0f;
        public float initialTimeBetweenCountChanges = 1.0f;
        public float smallestTimeBetweenCountChanges = 0.05f;

        private CubeCellWidget _cubeCellData;
        private BubbleSignal<IChainRoot> _bubbleSignal;

        private float _referenceHoldingMouseTime;
        private bool _cubesWereAddedOrRemovedDueToHolding;
        private bool _isHoldingButton;
        private int _iterationCounter;

        private void Start()
        {
            _isHoldingButton = false;
            _referenceHoldingMouseTime = 0.0f;
            _cubesWereAddedOrRemovedDueToHolding = false;
            _iterationCounter = 0;

            // The cell widget is expected on the parent; if it is missing, messages go out with
            // the cube type left at its default.
            _cubeCellData = transform.parent.gameObject.GetComponent<CubeCellWidget>();

            _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
        }

        /// <summary>
        /// Releasing the hold here stops repeats if the button is hidden mid-press.
        /// </summary>
        public void OnDisable()
        {
            OnPress(false);
        }

        public void Update()
        {
            if (_isHoldingButton)
            {
                // First repeat: fires once the hold outlasts the delay while no repeat has
                // happened yet, then restarts the timer from now.
                if (Time.time > _referenceHoldingMouseTime + timeBeforeAutomaticallyChangingCount && _iterationCounter == 0)
                {
                    _cubesWereAddedOrRemovedDueToHolding = true;
                    _referenceHoldingMouseTime = Time.time;
                    uint multiplyBy = 1;
                    if (PlayerInputService.GetInstance().IsButtonHeldByName("LeftControl"))
                    {
                        multiplyBy = 10;
                    }

                    DispatchAddOrRemoveMessage(multiplyBy, isAddButton);
                    _iterationCounter++;
                }
                // Later repeats shorten the wait by backdating the reference time by counter/10
                // seconds, capped at initial minus smallest. With the defaults 1.0 and 0.05, the
                // waits are 0.9s at counter 1, 0.8s at counter 2, down to 0.1s at counter 9. From
                // counter 10 the wait is 0.05s.
                if (Time.time > _referenceHoldingMouseTime + initialTimeBetweenCountChanges && _iterationCounter > 0)
                {
                    float differenceTime = _iterationCounter / 10.0f;
                    if (differenceTime > initialTimeBetweenCountChanges - smallestTimeBetweenCountChanges)
                    {
                        differenceTime = initialTimeBetweenCountChanges - smallestTimeBetweenCountChanges;
                    }
                    _referenceHoldingMouseTime = Time.time - differenceTime;

                    uint multiplyBy = 1;
                    if (PlayerInputService.GetInstance().IsButtonHeldByName("LeftControl"))
                    {
                        multiplyBy = 10;
                    }

                    DispatchAddOrRemoveMessage(multiplyBy, isAddButton);
                    _iterationCounter++;
                }
            }
        }

        public void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                // Each new press resets the timer, counter and held flag, so OnClick works again
                // after a previous hold.
                _cubesWereAddedOrRemovedDueToHolding = false;
                _referenceHoldingMouseTime = Time.time;
                _isHoldingButton = true;
                _iterationCounter = 0;
            }

            if (!isPressed)
            {
                _isHoldingButton = false;
            }
        }

        public void OnClick()
        {
            // A release after a hold that already sent messages is skipped, so it does not add one
            // more unit.
            if (!_cubesWereAddedOrRemovedDueToHolding)
            {
                uint multiplyBy = 1;
                if (PlayerInputService.GetInstance().IsButtonHeldByName("LeftControl"))
                {
                    multiplyBy = 10;
                }

                DispatchAddOrRemoveMessage(multiplyBy, isAddButton);
            }
        }

        private void DispatchAddOrRemoveMessage(uint count, bool isAdd)
        {
            if (isAdd)
            {
                CubeTypeEntry2 useCubeButtonMessage = new CubeTypeEntry2();
                useCubeButtonMessage.Count = count;
                if (_cubeCellData != null)
                {
                    useCubeButtonMessage.CubeType = _cubeCellData.type;
                }

                _bubbleSignal.Dispatch(useCubeButtonMessage);
            }
            else
            {
                CubeStock message = new CubeStock();
                // For removal the amount travels in the message's ID field.
                message.ID = count;
                if (_cubeCellData != null)
                {
                    message.cubeTypeID = _cubeCellData.type;
                }

                _bubbleSignal.Dispatch(message);
            }
        }
    }
}
