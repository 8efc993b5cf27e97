/*
 * Shows the cart total from bubbled TimestampHolder2 messages and colours it by whether the
 * basket's CompareWithServer check reports the balance exceeded.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;

using System.Globalization;

namespace Mothership.Forge
{
    internal sealed class ForgeCartTotalListener : MonoBehaviour, IChainListener, IInitialize
    {
        [Inject] internal CubeForgeBasket forgeCart { private get; set; }

        ForgeCartTotalWidget _cartTotalWidget;
        bool _isReady;
        
        void Awake()
        {
            _cartTotalWidget = GetComponent<ForgeCartTotalWidget>();
            // Shows zero until the first total message arrives.
            _cartTotalWidget.totalRobits.text = "0";
        }

        /// <summary>
        /// Messages arriving before injection are dropped in Listen, since forgeCart is not yet
        /// set.
        /// </summary>
        public void OnDependenciesInjected()
        {
            _isReady = true;
        }

        public void Listen(object msg)
        {
            if (!_isReady)
            {
                return;
            }

            if (msg is TimestampHolder2 == true)
            {
                TimestampHolder2 _msg = msg as TimestampHolder2;
                HandleForgeCartTotalChangedMessage(_msg.ticks);
            }
        }

        void HandleForgeCartTotalChangedMessage(long a)
        {
            _cartTotalWidget.totalRobits.text = a.ToString("0", CultureInfo.InvariantCulture);
            // The text changes at once, while the colour changes only when this callback runs;
            // true selects the exceeded colour.
            forgeCart.CompareWithServer((bool b) => {
                if (b == true)
                {
                    ColouriseLabel(true);
                }
                else
                {
                    ColouriseLabel(false);
                }
            });
        }

        void ColouriseLabel(bool a)
        {
            _cartTotalWidget.OverBalance(a);
        }
    }
}
