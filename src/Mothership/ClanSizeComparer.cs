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
			// A null or non-ClanInfo2 argument makes the cast give null, so reading population
			// throws.
			ClanInfo2 cmbX = x as ClanInfo2;
			ClanInfo2 cmbY = y as ClanInfo2;

			int xPop = cmbX.Score;
			int yPop = cmbY.Score;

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
