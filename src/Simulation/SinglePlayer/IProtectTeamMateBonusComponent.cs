/*
 * Holds a settable attacked player id with a DateTime stamp, plus a nested int to UInt32 cube
 * cache.
 */
using System;
using System.Collections.Generic;

namespace Simulation.SinglePlayer
{
    public interface IProtectTeamMateBonusComponent
    {
        int attackedPlayerId { get; set; }

        DateTime timestamp { get; set; }

        Dictionary<int, Dictionary<UInt32, UInt32>> cachedcubes { get; }
    }
}
