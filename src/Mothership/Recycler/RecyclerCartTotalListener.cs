/*
 * Shows the cart's total value on the sibling RecyclerCartTotalWidget. It starts at "0" after
 * injection, and on each EmptyState it reads GetTotalValue and writes it with invariant "N0"
 * grouping, so 1234567 shows as "1,234,567".
 */
using System.Globalization;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class RecyclerCartTotalListener : MonoBehaviour, IChainListener, IInitialize
    {
        private RecyclerCartTotalWidget _cartTotalWidget;

        [Inject]
        internal CubeInventory recyclerCart { private get; set; }

        public void OnDependenciesInjected()
        {
            // Requires the widget on the same GameObject; without it, the next line throws.
            _cartTotalWidget = GetComponent<RecyclerCartTotalWidget>();
            _cartTotalWidget.totalRobits.text = "0";
        }

        #region Signal Chain
        public void Listen(object o)
        {
            if (o is EmptyState)
            {
                HandleRecyclerCartTotalChangedMessage(recyclerCart.GetTotalValue());
            }
        }

        #endregion

        private void HandleRecyclerCartTotalChangedMessage(long totalRobits)
        {
            _cartTotalWidget.totalRobits.text = totalRobits.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
