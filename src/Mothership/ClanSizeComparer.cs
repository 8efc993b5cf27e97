using System.Collections;

namespace Mothership
{
	/// <summary>
	/// A simple comparer used for comparing two clan lists.
	/// </summary>
	public class ClanSizeComparer : IComparer
    {
		bool reverse;

		/// <summary>
		/// Creates ourselves a clan size comparer for comparing
		/// two clan lists together.
		/// </summary>
		/// <param name="reverse">Are we comparing in reverse or forwards?</param>
		public ClanSizeComparer(bool reverse)
        {
			this.reverse = reverse;
        }

        /// <summary>
        /// Compares two clan objects together and returns an integer back
        /// to the sort function.
        /// </summary>
        /// <param name="x">The first clan object.</param>
        /// <param name="y">The second clan object.</param>
        /// <returns>A number indicating which object is larger.</returns>
        public int Compare(object x, object y)
        {
			// A null or non-ClanSummary argument makes the cast give null, so reading population
			// throws.
			ClanSummary cmbX = x as ClanSummary;
			ClanSummary cmbY = y as ClanSummary;

			int xPop = cmbX.population;
			int yPop = cmbY.population;

			// Forward sorts by ascending population (3 before 5), reverse by descending; equal
			// populations return 0.
			if (yPop > xPop)
			{
				return reverse ? 1 : -1;
			} else if (xPop > yPop)
			{
				return reverse ? -1 : 1;
			}

			return 0;
        }
    }
}
