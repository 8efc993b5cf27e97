/*
 * Int-to-int cache dictionary for assist bonuses, plus a settable total health value.
 */
using System.Collections.Generic;

namespace Simulation.SinglePlayer
{
    public interface IAssistBonusComponent
    {
        Dictionary<int, int> cachedData { get; }
        int myTotalHealth { get; set; }
    }
}
