/*
 * Holds the label that RecyclerCartTotalListener writes the cart total into.
 */
using UnityEngine;

namespace Mothership.Recycler
{
    internal sealed class RecyclerCartTotalWidget : MonoBehaviour
    {
        public UILabel totalRobits;
    }
}
