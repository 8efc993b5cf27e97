/*
 * Shows the cart's robits and CPU totals per rarity and owns the three recycler dialogs. On
 * injection it registers handlers on the cart. A progress event shows the confirm dialog with the
 * count and robits, and a complete event shows the empty-cart confirmation. An overflow event
 * shows the info dialog with a localized title and text, and a failure event hides all dialogs.
 * RecyclerCartListener on the same GameObject calls UpdateCartLayout, PlayHighlightAnimation and
 * the close methods.
 */
using System.Globalization;
using Mothership.Forge;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class RecyclerCartLayout : MonoBehaviour, IInitialize, IWaitForFrameworkDestruction
    {
        public UILabel[] rarityRobitTotals;
        public UILabel[] rarityCPUTotals;
        public string[] animationNames;
        public Animation highlightAnimation;
        public ConfirmRecycleItemsDialog confirmRecycleItemsDialog;
        public ConfirmEmptyCartDialog confirmEmptyCartDialog;
        public RecyclerInfoDialog recycleInfoDialog;


        [Inject]
        internal CubeInventory recyclerCart { private get; set; }

        [Inject]
        internal CubeCatalog cubeList { private get; set; }

        [Inject]
        internal IGameObjectFactory gameObjectFactory { private get; set; }

        [Inject]
        internal ICubeValueProvider cubeRecyclerData { private get; set; }

        #region Startup

        public void OnDependenciesInjected()
        {
            recyclerCart.AddProgressListener(OnRequiresConfirmationShowDialog);
            recyclerCart.AddCompleteListener(OnRequiresConfirmEmptyCartDialog);
            recyclerCart.AddOverflowListener(ShowRecyclingBelowStartingCubesDialog);
            recyclerCart.AddFailureListener(HideAllDialogs);
        }

        public void OnFrameworkDestroyed()
        {
            recyclerCart.RemoveProgressListener(OnRequiresConfirmationShowDialog);
            recyclerCart.RemoveCompleteListener(OnRequiresConfirmEmptyCartDialog);
            recyclerCart.RemoveOverflowListener(ShowRecyclingBelowStartingCubesDialog);
        }

        /// <summary>
        /// Every dialog is hidden at start, so none begin open whatever their scene state.
        /// </summary>
        private void Start()
        {
            UpdateCartLayout();
            HideAllDialogs();
        }

        private void HideAllDialogs()
        {
            confirmEmptyCartDialog.Hide();
            confirmRecycleItemsDialog.Hide();
            recycleInfoDialog.Hide();
        }

        #endregion

        #region Message Handlers

        public void CloseEmptyCartDialog()
        {
            confirmEmptyCartDialog.Hide();
        }

        public void CloseRecyclerConfirmDialog()
        {
            confirmRecycleItemsDialog.Hide();
        }

        #endregion

        #region Event Handling

        public void OnRequiresConfirmationShowDialog(uint count, long robits)
        {
            confirmRecycleItemsDialog.Show();
            confirmRecycleItemsDialog.UpdateLabels(count, robits);
        }

        public void OnRequiresConfirmEmptyCartDialog()
        {
            confirmEmptyCartDialog.Show();
        }

        public void ShowRecyclingBelowStartingCubesDialog()
        {
            recycleInfoDialog.Show(StringTableBase<StringTable>.Instance.GetString(StringTableIds.IdRecyclerInfoTitle), StringTableBase<StringTable>.Instance.GetString(StringTableIds.IdRecyclerInfoText));
        }

        #endregion

        #region Updates

        public void UpdateCartLayout()
        {
            // Index i is cast to CubeRarity, so array slot 0 shows rarity value 0 and so on.
            // rarityCPUTotals needs at least as many entries as rarityRobitTotals.
            for (int i = 0; i < rarityRobitTotals.Length; i++)
            {
                long robits = recyclerCart.GetValueByRarity((Loot.CubeRarity)i);
                rarityRobitTotals[i].text = robits.ToString("N0", CultureInfo.InvariantCulture);
                long cpu = recyclerCart.GetCpuRating((Loot.CubeRarity)i);
                rarityCPUTotals[i].text = cpu.ToString("N0", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// animationNames is indexed by the rarity's integer value, so it needs an entry for every
        /// rarity other than Undefined that a cube can have.
        /// </summary>
        internal void PlayHighlightAnimation(CubeTypeID id)
        {
            Loot.CubeRarity rarity = cubeRecyclerData.GetCubeRarity(id);

            if (rarity != Loot.CubeRarity.Undefined)
            {
                highlightAnimation.Play(animationNames[(int)rarity]);
            }
        }

        #endregion
    }
}
