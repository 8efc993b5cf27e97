/*
 * Builds the forge cart's list of cube widgets and shows or hides its confirm and shortfall
 * dialogs. Start records the template widget's position, hides the template and all three dialogs,
 * then calls OnEnable, which subscribes three basket callbacks and runs UpdateCartLayout.
 * OnDisable undoes the subscriptions and hides the dialogs. UpdateCartLayout destroys the panel's
 * children other than the template, clones the template once per basket entry down the panel,
 * grows the panel for long lists, and refreshes the slider one frame later.
 */
using System.Collections;

using System.Globalization;





using UnityEngine;

using Svelto.IoC;
using Svelto.Factories;

using Mothership;

namespace Mothership.Forge
{
    internal sealed class ForgeCartLayout : MonoBehaviour
    {
        [Inject] internal CubeForgeBasket forgeCart { private get; set; }
        [Inject] internal CubeCatalog cubeList { private get; set; }
        [Inject] internal IGameObjectFactory gameObjectFactory { private get; set; }
        [Inject] internal ICubeForgeService cubeForgeData { private get; set; }

        public NotEnoughRobitsDialog notEnoughRobitsDialog;
        public ConfirmForgeItemsDialog confirmForgeItemsDialog;
        public ConfirmEmptyCartDialog confirmEmptyCartDialog;

        public UISlider cartSlider;
        public GameObject cartWidget;
        public UIButton forgeButton;

        public Transform panel;

        public float height;
        public float spacing;

        public float totalTopBorder;

        /// <summary>
        /// Local position of the template widget, captured in Start; the first cloned row sits here
        /// and later rows stack below it.
        /// </summary>
        Vector3 _firstWidgetPos;

        private UISliderPanelMover _panelMover;

        private const string SC_SPRITE_NAME = "Icon_RP_22x22";
        private const float MIN_SCREEN_HEIGHT = 600.0f;

        /// <summary>
        /// Set at the end of Start, so the OnEnable and OnDisable bodies do nothing before Start
        /// has found the panel mover and template position.
        /// </summary>
        private bool _initialized;


        void RegisterCartEvents()
        {
            forgeCart.SubscribeServerTime(OnForgeCubeFailedInsufficientRobits);
            forgeCart.SubscribeInventory(OnRequiresConfirmationShowDialog);
            forgeCart.SubscribeReady(OnRequiresConfirmEmptyCartDialog);
        }

        void UnregisterCartEvents()
        {
            forgeCart.UnsubscribeServerTime(OnForgeCubeFailedInsufficientRobits);
            forgeCart.UnsubscribeInventory(OnRequiresConfirmationShowDialog);
            forgeCart.UnsubscribeReady(OnRequiresConfirmEmptyCartDialog);
        }

        void Start()
        {
            _firstWidgetPos = cartWidget.transform.localPosition;

            notEnoughRobitsDialog.Hide();
            confirmForgeItemsDialog.Hide();
            confirmEmptyCartDialog.Hide();

            cartWidget.SetActive(false);
            _panelMover = panel.GetComponent<UISliderPanelMover>();

            _initialized = true;

            // Unity runs OnEnable before Start, when _initialized is still false, so the first
            // subscription and layout happen through this explicit call.
            OnEnable();
        }

        void OnEnable()
        {
            if (_initialized)
            {
                RegisterCartEvents();
                UpdateCartLayout();
            }
        }

        void OnDisable()
        {
            if (_initialized)
            {
                UnregisterCartEvents();
                notEnoughRobitsDialog.Hide();
                confirmForgeItemsDialog.Hide();
                confirmEmptyCartDialog.Hide();
            }
        }

        public void CloseForgeConfirmEmptyCart()
        {
            confirmEmptyCartDialog.Hide();
        }

        public void CloseForgeConfirmDialog()
        {
            confirmForgeItemsDialog.Hide();
        }

        public void OnForgeCubeFailedInsufficientRobits(long a)
        {
            notEnoughRobitsDialog.Show(a);
        }

        public void OnRequiresConfirmEmptyCartDialog()
        {
            confirmEmptyCartDialog.Show();
        }

        public void OnRequiresConfirmationShowDialog(uint a, long b)
        {
            confirmForgeItemsDialog.Show();
            confirmForgeItemsDialog.UpdateLabels(a, b);
        }

        public void UpdateCartLayout()
        {
            ClearCartButtons();
            int itemCount = 0;
            Vector3 spawnWidgetPos = Vector3.zero;

            // itemCount starts at 0 and drops by one per entry, so rows go downward: with height
            // 40 and spacing 10, entries land at offsets 0, -50 and -100 from the first position.
            forgeCart.ForEachItem((CubeTypeID a, uint b) => {
                spawnWidgetPos = _firstWidgetPos;
                spawnWidgetPos = spawnWidgetPos + new Vector3(0, itemCount * (height + spacing), 0);

                CreateButton(spawnWidgetPos, a);

                itemCount -= 1;
            });

            // After the loop itemCount is minus the entry count; with the same numbers 13 entries
            // give 650, above 600, so the panel height becomes 650, while 12 entries give exactly
            // 600 and leave it as it was.
            if (Mathf.Abs(itemCount) * (height + spacing) > MIN_SCREEN_HEIGHT)
            {
                _panelMover.panelSize.y = Mathf.Abs(itemCount) * (height + spacing);
            }

            TaskRunner.Instance.Run(UpdateSlider);
        }

        /// <summary>
        /// Waits one frame before ForceUpdate; Unity's Destroy only takes effect at the end of the
        /// frame, so the slider updates after the old rows are gone.
        /// </summary>
        IEnumerator UpdateSlider()
        {
            yield return null;
            cartSlider.ForceUpdate();
        }

        void ClearCartButtons()
        {
            foreach (Transform child in panel.transform)
            {

                // The template is kept so later layouts can clone it again.
                if (child.gameObject != cartWidget)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        void CreateButton(Vector3 a, CubeTypeID b)
        {
            CubeTypeData getCubeData = cubeList.GetCubeTypeData(b);

            // The clone is parented to the panel with unit scale and then activated, because the
            // template itself stays inactive from Start.
            GameObject _widgetInstance = gameObjectFactory.Build(cartWidget);
            _widgetInstance.transform.parent = panel.transform;
            _widgetInstance.transform.localScale = Vector3.one;
            _widgetInstance.transform.localPosition = a;
            _widgetInstance.name = getCubeData.nameStrKey;
            _widgetInstance.SetActive(true);

            ForgeCartCubeWidget _cartWidget = _widgetInstance.GetComponent<ForgeCartCubeWidget>();

            if (_cartWidget != null)
            {
                uint cubeQ = forgeCart.GetCountOf(b);
                long cubeCost = cubeForgeData.GetCubePrice(b);

                _cartWidget.type = b;
                _cartWidget.name = "ForgeCartCubeWidget";
                _cartWidget.cubeName.text = StringTableBase<StringTable>.Instance.GetString(getCubeData.nameStrKey);
                _cartWidget.cubeSprite.spriteName = getCubeData.spriteName;
                _cartWidget.cubeTotal.text = cubeQ.ToString("0", CultureInfo.InvariantCulture);
                // The cost shown is the basket count times the unit price, with the uint count
                // widened to long; for example 3 cubes at 150 show 450.
                _cartWidget.robitsCost.text = (cubeQ * cubeCost).ToString("0", CultureInfo.InvariantCulture);
                _cartWidget.SetBackgroundRarity(cubeForgeData.GetCubeRarity(b));
            }
        }
    }
}
