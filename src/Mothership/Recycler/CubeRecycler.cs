/*
 * Acts as the signal chain root of the recycler screen. On Start it registers itself with the
 * injected presenter under its screenType and then starts hidden. Messages that bubble up are
 * passed back down its transform hierarchy, but only for five message types. Show broadcasts an
 * EmptyState and PremiumChanged broadcasts a PlaceholderClass, so the listeners below refresh
 * counts or recalculate totals. IsActive reports the flag that Show and Hide set.
 */
using Svelto.IoC;
using Svelto.SignalChain;

using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class CubeRecycler : MonoBehaviour, IChainRoot
    {
        public ScreenType screenType;

        [Inject] internal PremiumBonusScreenController presenter { private get; set; }

        private Transform gameContext;

        public UILabel PremiumBonusButtonLabel;
        public UILabel PremiumBonusActiveLabel;

        public GameObject GetPremiumGameObject;
        public GameObject HasPremiumGameObject;

        private bool _isActive = false;

        void Start()
        {
            presenter.RegisterScreen(screenType, this);

            Hide();
        }

        public void Listen(object msg)
        {
            // Other message types stop here and never reach the listeners below this root.
            if (msg is CubeTypeEntry2 || msg is CubeStock || msg is EmptyState || msg is RecyclerActionData || msg is PlaceholderModel)
            {
                new SignalChain(transform).Broadcast(msg);
            }
        }

        public void Show()
        {
            _isActive = true;
            gameObject.SetActive(true);

            EmptyState cartCountChangedMessage = new EmptyState();
            new SignalChain(transform).Broadcast(cartCountChangedMessage);
        }

        public void PremiumChanged()
        {
            PlaceholderClass premiumChangedMessage = new PlaceholderClass();
            new SignalChain(transform).Broadcast(premiumChangedMessage);
        }

        public void Hide()
        {
            _isActive = false;
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return _isActive;
        }
    }
}
