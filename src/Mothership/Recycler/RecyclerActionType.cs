using Robocraft.GUI;
using Arcane.Utility;

namespace Mothership.Recycler
{
    public enum RecyclerActionType
    {
        /// <summary>
        /// StartPremiumPurchase is 4, the only member outside the initiate and confirm pairs.
        /// </summary>
        RemoveAllItemsInitiated, RemoveAllItemsConfirmed, RecycleItemsInitiate, RecycleItemsConfirmed, StartPremiumPurchase
    }
}
