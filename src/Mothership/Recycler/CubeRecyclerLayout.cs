/*
 * Builds a scrollable grid of cube cells inside panel by cloning the hidden cubeWidget template. A
 * cell is made for each cube that is allowed in the selected category, has a defined rarity, is
 * recyclable and has a nonzero inventory capacity. A full rebuild runs on PlaceholderClass or
 * PlaceholderModel messages, on re-enable, on a category change while visible, and on a screen
 * resolution change. An EmptyState message only refreshes the count labels and subtract buttons of
 * the existing cells. OnDependenciesInjected caches the panel components that every rebuild uses.
 */
using log4net;

using System;
using System.Globalization;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class CubeRecyclerLayout : MonoBehaviour, IInitialize, IWaitForFrameworkDestruction, IChainListener
    {
        private const float MIN_SCREEN_HEIGHT = 600;
        public GameObject cubeWidget;
        public GameObject panel;

        public UISlider slider;
        public Vector2 cubeWidgetSize;
        public float leftBorder;
        public float rightBorder;
        public float spacing;

        /// <summary>
        /// Screen size at the last rebuild, which Update compares against each frame; it starts at
        /// (0,0), so the first Update on a real screen triggers a rebuild.
        /// </summary>
        private Vector2 _lastResolution;

        private UISliderPanelMover _panelMover;
        private UIPanel _panel;

        [Inject]
        internal CubeCatalog cubeList { private get; set; }

        [Inject]
        internal AppConfig cubeInventory { private get; set; }

        [Inject]
        internal ICubeValueProvider cubeRecyclerData { private get; set; }

        [Inject]
        internal IGameObjectFactory gameObjectFactory { private get; set; }

        [Inject]
        internal CubeCategoryFilter currentCategory { private get; set; }

        [Inject]
        internal CubeInventory recyclerCart { private get; set; }

        [Inject]
        internal AudioService cubeVisibilityChecker { private get; set; }

        /// <summary>
        /// Set only after injection; OnEnable checks it so it does not rebuild while the injected
        /// members and cached panel components are still unset.
        /// </summary>
        bool _initialized = false;

        #region Updating

        private void UpdateCubeButtons()
        {
            ClearCubeButtons();
            RecreateButtons();
        }

        #endregion

        #region Signal Chain

        public void Listen(object o)
        {
            if (o is PlaceholderClass)
            {
                UpdateCubeButtons();
            }
            if (o is PlaceholderModel)
            {
                UpdateCubeButtons();
            }
            if (o is EmptyState)
            {
                UpdateWidgetsOnTotalChanged();
            }
        }

        /// <summary>
        /// Refreshes cells in place without rebuilding. The template child is skipped, and each
        /// cell gets its inventory capacity and cart count. The cart count is negated in long
        /// before narrowing to int, so capacity 20 with 3 in the cart calls
        /// UpdateCountOwnedLabel(20, -3).
        /// </summary>
        private void UpdateWidgetsOnTotalChanged()
        {
            foreach (Transform t in panel.transform)
            {
                if (t.gameObject != cubeWidget)
                {
                    CubeCellWidget w = t.gameObject.GetComponent<CubeCellWidget>();
                    if (w != null)
                    {
                        uint inventoryCount = 0;
                        if (cubeInventory.HasCube(w.type))
                        {
                            inventoryCount = cubeInventory.GetCubeCapacity(w.type);
                        }
                        uint cartCount = recyclerCart.GetCubeCount(w.type);


                        if (cartCount > 0)
                        {
                            w.subtractButton.SetActive(true);
                            w.disabledSubtractButton.SetActive(false);
                        }
                        else
                        {
                            w.subtractButton.SetActive(false);
                            w.disabledSubtractButton.SetActive(true);
                        }

                        w.UpdateCountOwnedLabel(inventoryCount, (int)(-(long)cartCount));
                    }
                }
            }
        }

        /// <summary>
        /// The same cart registers RecyclerCartLayout.HideAllDialogs as its failure listener, and
        /// NotifyFailure is called here after the rebuild.
        /// </summary>
        void OnEnable()
        {
            if (_initialized)
            {
                UpdateCubeButtons();
                recyclerCart.NotifyFailure();
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Places cells left to right, then row by row downward (negative y). With Screen.width
        /// 1000, borders 50 each, widget width 100 and spacing 10, GetButtonsInWidth gives 8.
        /// spaceTotal is then (1000-100-800)/9 ≈ 11.11, and the leftover offset is (900-8*111.11)/2
        /// ≈ 5.56, so column j sits at x = j*111.11+5.56. j starts at -1 so that the first
        /// increment lands on column 0.
        /// </summary>
        private void RecreateButtons()
        {
            float spaceTotal;
            int j;
            int i;
            int buttonsInWidth = GetButtonsInWidth();

            j = -1;
            i = 0;

            //space between buttons
            spaceTotal = Screen.width - leftBorder - rightBorder - buttonsInWidth * cubeWidgetSize.x;
            // The remaining width is split into buttonsInWidth+1 gaps, and the same gap is reused
            // vertically between rows.
            spaceTotal /= (buttonsInWidth + 1);

            float widthOfButtons = Screen.width - leftBorder - rightBorder - buttonsInWidth * (cubeWidgetSize.x + spaceTotal);
            widthOfButtons /= 2;

            foreach (CubeTypeID id in cubeList.GetCubeTypeIds())
            {
                if (cubeVisibilityChecker.IsAllowed(id, currentCategory.selectedCategory))
                {
                    if (cubeRecyclerData.GetCubeRarity(id) != Loot.CubeRarity.Undefined)
                    {
                        CubeRecycleAvailability crs = cubeRecyclerData.GetCubeInfo(id);
                        uint inventoryCount = 0;
                        if (cubeInventory.HasCube(id))
                        {
                            inventoryCount = cubeInventory.GetCubeCapacity(id);
                        }
                        if (crs == CubeRecycleAvailability.Recyclable && inventoryCount > 0)
                        {
                            j++;
                            // Wrapping past the last column moves to the next row down, so i
                            // counts rows as 0, -1, -2 and so on.
                            if (j == buttonsInWidth)
                            {
                                j = 0;
                                i--;
                            }

                            Vector2 pos = new Vector2(j * (cubeWidgetSize.x + spaceTotal) + widthOfButtons, i * (cubeWidgetSize.y + spaceTotal));
                            CreateButton(pos, id);
                        }
                    }
                }
            }

            // Row count is |i|+1, so an empty grid still reports one row.
            UpdateSlider(Math.Abs(i)+1, spaceTotal);

            // Recording the size used here stops Update from rebuilding again until the screen
            // actually changes.
            _lastResolution.x = Screen.width;
            _lastResolution.y = Screen.height;
        }

        /// <summary>
        /// Computes the panel height as rows*(widget height+gap)+gap/2. When that exceeds the
        /// visible clip height, the clip height is subtracted, leaving the scrollable distance. For
        /// example, 5 rows at 100 height with an 11.11 gap give 561.1, and a 400 clip reduces it to
        /// 161.1. Content that fits keeps its full height.
        /// </summary>
        private void UpdateSlider(int rows, float space)
        {
            float panelSize = rows * (cubeWidgetSize.y + space) + (space * 0.5f);

            if (panelSize > _panel.finalClipRegion.w)
            {
                panelSize -= _panel.finalClipRegion.w;
            }

            _panelMover.panelSize.y = panelSize;
            slider.ForceUpdate();
        }

        /// <summary>
        /// Fits as many widget-plus-spacing slots as the width between the borders allows, rounded
        /// down: 900/110 gives 8.
        /// </summary>
        private int GetButtonsInWidth()
        {
            float width = Screen.width - leftBorder - rightBorder;
            int buttonsInWidth = (int)Mathf.Floor(width / (cubeWidgetSize.x + spacing));
            return buttonsInWidth;
        }

        /// <summary>
        /// Clones the template through the factory into the panel at pos, names the GameObject
        /// after the localized cube name, and fills the CubeCellWidget. It sets the owned count,
        /// the cart delta, the cost, the subtract-button state, the new-cube marker, the rarity
        /// background and the sprite.
        /// </summary>
        private void CreateButton(Vector2 pos, CubeTypeID id)
        {
            Vector3 v = new Vector3(pos.x, pos.y, 0.0f);

            CubeTypeData cd = cubeList.GetCubeTypeData(id);

            GameObject resultButton = gameObjectFactory.Build(cubeWidget);
            resultButton.transform.parent = panel.transform;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // to match the template.
            resultButton.transform.localScale = Vector3.one;
            resultButton.transform.localPosition = v;
            resultButton.name = StringTableBase<StringTable>.Instance.GetString(cd.nameStrKey);
            resultButton.SetActive(true);

            CubeCellWidget c = resultButton.GetComponent<CubeCellWidget>();
            if (c != null)
            {
                c.type = id;
                c.nameLabel.text = StringTableBase<StringTable>.Instance.GetString(cd.nameStrKey);
                var cartCount = recyclerCart.GetCubeCount(id);
                uint count = 0;
                if (cubeInventory.HasCube(id))
                {
                    count = cubeInventory.GetCubeCapacity(id);
                }

                c.countOfCubesOwnedLabel.text = count.ToString("N0", CultureInfo.InvariantCulture);
                // The plain owned count is written first; the call after it receives the cart
                // count as a negative delta, as in UpdateWidgetsOnTotalChanged.
                c.UpdateCountOwnedLabel(count, (int)(-(long)cartCount));

                var rarity = cubeRecyclerData.GetCubeRarity(id);
                c.robitsCostLabel.text = (cubeRecyclerData.GetCubeCost(id).ToString("N0", CultureInfo.InvariantCulture));
                if (recyclerCart.GetCubeCount(id) > 0)
                {
                    c.subtractButton.SetActive(true);
                    c.disabledSubtractButton.SetActive(false);
                }
                else
                {
                    c.subtractButton.SetActive(false);
                    c.disabledSubtractButton.SetActive(true);
                }

                // The marker is only ever switched on here; cells are fresh clones on each
                // rebuild.
                if (cubeInventory.GetUnlockedIds().Contains(id.ID))
                {
                    c.newCubeSpriteGobj.SetActive(true);
                }

                c.SetBackground(rarity);
                // When localiseSprite is set, spriteName is treated as a string table key rather
                // than a sprite name.
                var spriteName = cd.cubeData.localiseSprite ? StringTableBase<StringTable>.Instance.GetString(cd.spriteName) : cd.spriteName;
                c.cubeSprite.spriteName = spriteName;
            }
        }

        /// <summary>
        /// Destroys every panel child except the template. Object.Destroy takes effect at the end
        /// of the frame, so the old cells still exist while the new ones are created.
        /// </summary>
        private void ClearCubeButtons()
        {
            foreach (Transform t in panel.transform)
            {
                if (t.gameObject != cubeWidget)
                {
                    UnityEngine.Object.Destroy(t.gameObject);
                }
            }
        }

        /// <summary>
        /// Polls the screen size every frame and rebuilds the layout whenever the resolution
        /// changes.
        /// </summary>
        private void Update()
        {
            if (_lastResolution.x != Screen.width || _lastResolution.y != Screen.height)
            {
                UpdateCubeButtons();
            }
        }
        #endregion

        #region Startup
        /// <summary>
        /// Subscribes to category changes and hides the template so it never shows as a cell. It
        /// also caches the slider mover and panel, resets the category to Chassis, and only then
        /// marks the layout initialized.
        /// </summary>
        public void OnDependenciesInjected()
        {
            currentCategory._WeaponSelected += OnSelectedNewCubeCategory;
            cubeWidget.SetActive(false);
            _panelMover = panel.GetComponent<UISliderPanelMover>();
            _panel = panel.GetComponent<UIPanel>();
            currentCategory.selectedCategory = CubeCategory.Chassis;
            _initialized = true;
        }

        /// <summary>
        /// When the panel is inactive the rebuild is skipped; OnEnable rebuilds once the screen is
        /// shown again.
        /// </summary>
        void OnSelectedNewCubeCategory(CubeCategory newCategory)
        {
            if (_panel.gameObject.activeInHierarchy)
            {
                UpdateCubeButtons();
            }
        }

        public void OnFrameworkDestroyed()
        {
            currentCategory._WeaponSelected -= OnSelectedNewCubeCategory;
        }
        #endregion
    }
}
