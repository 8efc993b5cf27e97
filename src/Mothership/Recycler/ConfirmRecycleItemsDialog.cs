/*
 * Shows or hides the recycle confirmation popup and fills its text from a localized template. The
 * template's "[CUBECOUNT]" and "[ROBITOS]" markers are replaced with the cart's cube count and the
 * robits cost.
 */
#region Imports...

using UnityEngine;

#endregion

namespace Mothership.Recycler
{
    /*
     * This is the actual script for the recycler confirm popup
     */

    internal sealed class ConfirmRecycleItemsDialog : MonoBehaviour
    {
        public UILabel numCubesLabel;
        public UILabel totalRobitsCostLabel;

        #region Startup

        private void Start()
        {
        }

        #endregion

        #region Hide/Show

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #endregion

        public void UpdateLabels(uint totalCubesInCart, long totalRobitsCost)
        {
            // This label gets the bare number, while the message text below gets the grouped "N0"
            // form.
            totalRobitsCostLabel.text = totalRobitsCost.ToString();
            var numCubesStr = totalCubesInCart.ToString();
            // "N0" groups digits without decimals using the current culture, so 12345 becomes
            // "12,345" under en-US.
            var robitsCostStr = totalRobitsCost.ToString("N0");
            var finalStr =
                StringTableBase<StringTable>.Instance.GetString(StringTableIds.IdRecyclerConfirmationText).Replace("[CUBECOUNT]", numCubesStr)
                    .Replace("[ROBITOS]", robitsCostStr);

            numCubesLabel.text = finalStr;
        }
    }
}
