/*
 * Turns messages bubbled up the signal chain into basket changes and keeps the cart layout and its
 * total in step. Listen checks the message type: forge and empty-cart actions drive the basket's
 * commit, confirm, synchronize and clear calls, while CubeInfo adds cubes and CubeTypeReference
 * removes them. After a change it rebuilds the layout on the same GameObject and bubbles a
 * TimestampHolder2 carrying the basket's total value, which ForgeCartTotalListener displays; the
 * same message is also sent whenever the injected tracker reports a change.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.Factories;
using Svelto.SignalChain;
using Mothership;

using Object = UnityEngine.Object;

namespace Mothership.Forge
{
    internal sealed class ForgeCartListener : MonoBehaviour, IChainListener
    {
        [Inject] internal CubeForgeBasket forgeCart { private get; set; }
        [Inject] internal ITimestampListener robitsTracker { private get; set; }

        /// <summary>
        /// Taken from the same GameObject in Start, so ForgeCartLayout must sit beside this
        /// component.
        /// </summary>
        private ForgeCartLayout _cartLayout;
        private BubbleSignal<IChainRoot> _bubbleSignal;

        void Start()
        {
            _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
            _cartLayout = GetComponent<ForgeCartLayout>();
            
            // Paired with the removal in OnDestroy so the tracker stops calling back into a
            // destroyed component.
            robitsTracker.AddTimestampListener(OnRobitsChanged);
        }

        public void Listen(object msg)
        {
            if (msg is ForgeActionHolder == true)
            {
                ForgeActionHolder _message = msg as ForgeActionHolder;

                if (_message.actionType == ForgeActionType.ForgeItemsInitiate)
                {
                    forgeCart.CommitPurchase();
                }

                if (_message.actionType == ForgeActionType.ForgeItemsConfirmed)
                {
                    _cartLayout.CloseForgeConfirmDialog();
                    // The layout rebuild and both bubbled messages wait for the Synchronize
                    // callback, so they reflect the basket after it has finished.
                    forgeCart.Synchronize(() => {
                        _cartLayout.UpdateCartLayout();
                        ScreenPlaceholder _forgeCubesMsg = new ScreenPlaceholder();
                        _bubbleSignal.Dispatch(_forgeCubesMsg);

                        TimestampHolder2 _totalForgeCartMsg = new TimestampHolder2();
                        _totalForgeCartMsg.ticks = forgeCart.GetTotalValue();
                        _bubbleSignal.Dispatch(_totalForgeCartMsg);
                    });
                }

                if (_message.actionType == ForgeActionType.RemoveAllItemsInitiated)
                {
                    forgeCart.ConfirmPurchase();
                }

                // Clears first so the rebuilt layout and the dispatched total both come from the
                // empty basket.
                if (_message.actionType == ForgeActionType.RemoveAllItemsConfirmed)
                {
                    forgeCart.ClearItems();

                    _cartLayout.UpdateCartLayout();
                    _cartLayout.CloseForgeConfirmEmptyCart();

                    TimestampHolder2 totalMessage = new TimestampHolder2();
                    totalMessage.ticks = forgeCart.GetTotalValue();
                    _bubbleSignal.Dispatch(totalMessage);
                }
            }

            if (msg is CubeInfo == true)
            {
                CubeInfo addCubesToCartMessage = msg as CubeInfo;
                OnAddCubesToCartButton(addCubesToCartMessage);

                TimestampHolder2 forgeCartTotalMessage = new TimestampHolder2();
                forgeCartTotalMessage.ticks = forgeCart.GetTotalValue();
                _bubbleSignal.Dispatch(forgeCartTotalMessage);
            }

            if (msg is CubeTypeReference == true)
            {
                CubeTypeReference removeCubesFromCartMessage = msg as CubeTypeReference;
                OnRemoveCubesFromCartButton(removeCubesFromCartMessage);

                TimestampHolder2 forgeCartTotalMessage = new TimestampHolder2();
                forgeCartTotalMessage.ticks = forgeCart.GetTotalValue();
                _bubbleSignal.Dispatch(forgeCartTotalMessage);
            }
        }
        
        void OnRemoveCubesFromCartButton(CubeTypeReference a)
        {
            forgeCart.RemoveItems(a.CubeType, a.Amount);

            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIRemoveFromBasket));

            _cartLayout.UpdateCartLayout();
        }
        
        void OnAddCubesToCartButton(CubeInfo a)
        {
            if (forgeCart.CanAfford(a) == true)
            {
                // This holds the value CalculateValue returns for this cube and index, not the
                // player's balance; the balance arrives as totalRobits in the callback below.
                long playerRobits = forgeCart.CalculateValue(a.CubeType, a.Index);

                robitsTracker.RequestTimestamp((long totalRobits) => {
                    if (playerRobits <= totalRobits)
                    {
                        forgeCart.AddItems(a.CubeType, a.Index);
                        _cartLayout.UpdateCartLayout();

                        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIAddToBasket));
                    }
                    else
                    {
                        // Only the shortfall is passed on: a value of 500 against a balance of 320
                        // raises 180, and nothing is added to the basket.
                        forgeCart.RaiseServerTime(playerRobits - totalRobits);
                        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
                    }
                });
            }
        }

        void OnDestroy()
        {
            robitsTracker.RemoveTimestampListener(OnRobitsChanged);
        }

        /// <summary>
        /// The tracker's value is ignored; the total is recomputed from the basket and rebroadcast
        /// so the total label is compared again.
        /// </summary>
        void OnRobitsChanged(long a)
        {
            TimestampHolder2 forgeCartTotalMessage = new TimestampHolder2();
            forgeCartTotalMessage.ticks = forgeCart.GetTotalValue();
            _bubbleSignal.Dispatch(forgeCartTotalMessage);
        }
    }
}
