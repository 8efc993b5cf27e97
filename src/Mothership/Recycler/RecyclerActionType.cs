using Robocraft.GUI;
using Arcane.Utility;

namespace Mothership.Recycler
{
    public enum RecyclerActionType
    {
        /// <summary>
        /// StartPremiumPurchase (4) and LeaveRecyclingMode (5) are the members outside the initiate and
        /// confirm pairs.
        /// </summary>
        RemoveAllItemsInitiated, RemoveAllItemsConfirmed, RecycleItemsInitiate, RecycleItemsConfirmed, StartPremiumPurchase, LeaveRecyclingMode
    }
}
