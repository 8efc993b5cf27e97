/*
 * Applies signal chain messages to the injected cart and keeps the RecyclerCartLayout on the same
 * GameObject and the other listeners in step. CubeTypeEntry2 adds and CubeStock removes cubes,
 * each playing a sound and a highlight, then bubbling an EmptyState so totals and cell counts
 * refresh. A RecyclerActionData message triggers one action: start a commit, confirm with
 * validation, leave via Confirm, empty the cart, or run a command. PlaceholderClass, which
 * CubeRecycler.PremiumChanged broadcasts, makes the cart recalculate its totals.
 */
using log4net;

using Svelto.Command;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class RecyclerCartListener : MonoBehaviour, IChainListener, IInitialize
    {
        RecyclerCartLayout _cartLayout;
        BubbleSignal<IChainRoot> _bubbleSignal;

        [Inject]
        internal CubeInventory recycleCart { private get; set; }

        [Inject]
        internal ITimestampListener robitsTracker { private get; set; }

        [Inject]
        internal ICommandFactory CommandFactory { private get; set; }

        public void OnDependenciesInjected()
        {
            // Looked up once; if the GameObject has no RecyclerCartLayout, the later _cartLayout
            // calls throw.
            _cartLayout = GetComponent<RecyclerCartLayout>();

            _bubbleSignal = new BubbleSignal<IChainRoot>(transform);
        }

        #region Signal Chain
        public void Listen(object o)
        {
            if (o is EmptyState)
            {
                _cartLayout.UpdateCartLayout();
            }

            if (o is RecyclerActionData)
            {
                RecyclerActionData message = o as RecyclerActionData;
                if (message.RecyclerAction == RecyclerActionType.RecycleItemsInitiate)
                {
                    recycleCart.Commit();
                }
                if (message.RecyclerAction == RecyclerActionType.RecycleItemsConfirmed)
                {
                    // The confirm dialog closes before validation starts; the callback below runs
                    // only when ValidateAndCommit invokes it.
                    _cartLayout.CloseRecyclerConfirmDialog();
                    // After a successful recycle, EmptyState refreshes the totals and cell counts.
                    // PlaceholderModel, passed back down by CubeRecycler, makes CubeRecyclerLayout
                    // rebuild the grid from the changed inventory.
                    recycleCart.ValidateAndCommit(() =>
                    {
                        _cartLayout.UpdateCartLayout();
                        EmptyState cartCountChangedMessage = new EmptyState();
                        _bubbleSignal.Dispatch(cartCountChangedMessage);
                        PlaceholderModel message2 = new PlaceholderModel();
                        _bubbleSignal.Dispatch(message2);
                    });
                }
                if (message.RecyclerAction == RecyclerActionType.LeaveRecyclingMode)
                {
                    recycleCart.Confirm();
                }
                if (message.RecyclerAction == RecyclerActionType.RemoveAllItemsConfirmed)
                {
                    // The cart is cleared first so the layout refresh and the EmptyState that
                    // follow both read the empty cart.
                    recycleCart.Clear();
                    _cartLayout.UpdateCartLayout();
                    _cartLayout.CloseEmptyCartDialog();
                    EmptyState cartCountChangedMessage = new EmptyState();
                    _bubbleSignal.Dispatch(cartCountChangedMessage);
                }
                if (message.RecyclerAction == RecyclerActionType.StartPremiumPurchase)
                {
                    CommandFactory.Build<HashedEventCommand>().Execute();
                }
            }
            // The EmptyState goes out whether TryAddCubes succeeded or not.
            if (o is CubeTypeEntry2)
            {
                CubeTypeEntry2 message = o as CubeTypeEntry2;
                OnAddCubesToCartButton(message);

                EmptyState cartCountChangedMessage = new EmptyState();
                _bubbleSignal.Dispatch(cartCountChangedMessage);
            }
            if (o is CubeStock)
            {
                CubeStock message = o as CubeStock;
                OnRemoveCubesFromCartButton(message);

                EmptyState cartCountChangedMessage = new EmptyState();
                _bubbleSignal.Dispatch(cartCountChangedMessage);
            }
            if (o is PlaceholderClass)
            {
                recycleCart.RecalculateTotals();
                _cartLayout.UpdateCartLayout();
                _bubbleSignal.Dispatch(new EmptyState());
            }
        }
        #endregion

        /// <summary>
        /// The removal's result is not checked; the remove sound and highlight always play.
        /// </summary>
        private void OnRemoveCubesFromCartButton(CubeStock message)
        {
            recycleCart.RemoveCubes(message.cubeTypeID, message.ID);
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIRemoveFromBasket));
            _cartLayout.UpdateCartLayout();
            _cartLayout.PlayHighlightAnimation(message.cubeTypeID);
        }

        private void OnAddCubesToCartButton(CubeTypeEntry2 message)
        {
            // A failed add only plays the error sound and leaves the layout and highlight
            // untouched.
            bool result = recycleCart.TryAddCubes(message.CubeType, message.Count);
            if (!result)
            {
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
            }
            else
            {
                _cartLayout.UpdateCartLayout();
                _cartLayout.PlayHighlightAnimation(message.CubeType);
                Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIAddToBasket));
            }
        }
    }
}
