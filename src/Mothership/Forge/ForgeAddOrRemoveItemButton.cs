/*
 * Turns presses on an add or remove button into cart messages for its parent cube cell or cart
 * cell. A click sends one change. Holding the button sends a first change after
 * timeBeforeAutomaticallyChangingCount and then repeats at intervals that shrink toward
 * smallestTimeBetweenCountChanges. Each change is 1 cube, or 10 while a named input button is
 * held. Add sends a CubeInfo carrying the amount in Index, and remove sends a CubeTypeReference
 * carrying Amount. Both bubble up from this transform to an IChainRoot.
 */
using UnityEngine;
using Robocraft.GUI;
using Svelto.SignalChain;

namespace Mothership.Forge
{
    internal sealed class ForgeAddOrRemoveItemButton : MonoBehaviour
    {
        public float timeBeforeAutomaticallyChangingCount = 1.0f;
        public float initialTimeBetweenCountChanges = 1.0f;
        public float smallestTimeBetweenCountChanges = 0.05f;
        public bool isAddButton = false;

        CubeCellWidget _forgeCubeButtonData;
        ForgeCartCubeWidget _cartWidget;

        float _referenceHoldingMouseTime;
        /// <summary>
        /// Set once holding has changed the count, so the click that follows the release adds no
        /// extra change. It is reset on each press.
        /// </summary>
        bool _cubesWereAddedOrRemovedDueToHolding;
        bool _isHoldingButton;

        int _iterationCounter;

        BubbleSignal<IChainRoot> _bubbleSignal;

        /// <summary>
        /// Releases the hold, so the repeats do not resume when the object is enabled again.
        /// </summary>
        public void OnDisable()
        {
            OnPress(false);
        }

        void Start()
        {
            _isHoldingButton = false;
            _referenceHoldingMouseTime = 0.0f;
            _cubesWereAddedOrRemovedDueToHolding = false;
            _iterationCounter = 0;
            // Only one of these parent components is normally present, so the other stays null.
            _forgeCubeButtonData = transform.parent.gameObject.GetComponent<CubeCellWidget>();
            _cartWidget = transform.parent.gameObject.GetComponent<ForgeCartCubeWidget>();
            _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
        }

        /// <summary>
        /// The repeat checks run once per frame while the button is held.
        /// </summary>
        public void Update()
        {
            if (_isHoldingButton == true)
            {
                if (Time.time > _referenceHoldingMouseTime + timeBeforeAutomaticallyChangingCount && _iterationCounter == 0)
                {
                    _cubesWereAddedOrRemovedDueToHolding = true;
                    _referenceHoldingMouseTime = Time.time;
                    
                    uint cubesToChange = 1;

                    if (PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458754700)))
                    {
                        cubesToChange = 10;
                    }
                    
                    DispatchAddOrRemoveMessage(cubesToChange, isAddButton);
                    _iterationCounter++;
                }

                // With the defaults of 1.0 and 0.05, the delay d is the counter divided by 10,
                // capped at 0.95. Moving the reference back by d means the next change comes
                // initial-d seconds later. The gaps are therefore 1.0 for the hold delay, then
                // 1.0, 0.9, 0.8 and so on, down to 0.05 once the counter reaches 10.
                if (Time.time > _referenceHoldingMouseTime + initialTimeBetweenCountChanges && _iterationCounter > 0)
                {
                    float timeTimeBetweenCountChanges = (float)_iterationCounter / 10.0f;

                    if (timeTimeBetweenCountChanges > (initialTimeBetweenCountChanges - smallestTimeBetweenCountChanges))
                    {
                        timeTimeBetweenCountChanges = (initialTimeBetweenCountChanges - smallestTimeBetweenCountChanges);
                    }
                    
                    _referenceHoldingMouseTime = Time.time - timeTimeBetweenCountChanges;
                    uint cubesToChange = 1;
                    
                    if (PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458754700)))
                    {
                        cubesToChange = 10;
                    }
                    
                    DispatchAddOrRemoveMessage(cubesToChange, isAddButton); 
                    _iterationCounter++;
                }
            }
        }

        /// <summary>
        /// Pressing resets the timer, the counter and the hold flag. Releasing only stops the
        /// repeats.
        /// </summary>
        public void OnPress(bool isPressed)
        {
            if(isPressed == true)
            {
                _cubesWereAddedOrRemovedDueToHolding = false;
                _referenceHoldingMouseTime = Time.time;
                _isHoldingButton = true;
                _iterationCounter = 0;
            }

            if(isPressed == false)
            {
                _isHoldingButton = false;  
            }
        }

        public void OnClick()
        {
            if (_cubesWereAddedOrRemovedDueToHolding == false)
            {
                uint cubesToChange = 1;

                if (PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458754700)))
                {
                    cubesToChange = 10;
                }
                
                DispatchAddOrRemoveMessage(cubesToChange, isAddButton);
            }
        }

        /// <summary>
        /// When both widgets are present, the cart widget's type overwrites the cube cell's type.
        /// </summary>
        void DispatchAddOrRemoveMessage(uint cubeAmount, bool addCube)
        {
            if(addCube == true)
            {
                var msg = new CubeInfo();
                msg.Index = cubeAmount;

                if (_forgeCubeButtonData != null)
                {
                    msg.CubeType = _forgeCubeButtonData.type;
                }

                if (_cartWidget != null)
                {
                    msg.CubeType = _cartWidget.type;
                }

                _bubbleSignal.Dispatch<CubeInfo>(msg);
            }
            else
            {
                var msg = new CubeTypeReference();
                msg.Amount = cubeAmount;

                if (_forgeCubeButtonData != null)
                {
                    msg.CubeType = _forgeCubeButtonData.type;
                }

                if (_cartWidget != null)
                {
                    msg.CubeType = _cartWidget.type;
                }

                _bubbleSignal.Dispatch<CubeTypeReference>(msg);
            }
        }
    }
}
