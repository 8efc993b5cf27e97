/*
 * Extends WeaponOrder with a count of its used entries.
 */
using System;

namespace Services.Simulation
{
    public sealed class WeaponOrderSimulation : WeaponOrder
    {
        public WeaponOrderSimulation(Int32[] order)
            : base(order)
        {}

        /// <summary>
        /// Counts the entries in the inherited _order that are not zero. For an order of {3, 0, 5}
        /// it returns 2.
        /// </summary>
        public Int32 WeaponCount()
        {
            Int32 count = 0;

            for (int i = 0; i < this._order.Count; i++)
            {
                if (this._order[i] != 0)
                {
                    count++;
                }
            }

            return count;
        }
    }

}
