/*
 * Holds the total label and its two colours; OverBalance picks balanceExceededColour for true and
 * withinBalanceColour for false.
 */
using UnityEngine;

namespace Mothership.Forge
{
    internal sealed class ForgeCartTotalWidget : MonoBehaviour
    {
        public UILabel totalRobits;

        public Color withinBalanceColour;
        public Color balanceExceededColour;

        public void OverBalance(bool a)
        {
            if (a == true)
            {
                totalRobits.color = balanceExceededColour;
            }
            else
            {
                totalRobits.color = withinBalanceColour;
            }
        }
    }
}
