/*
 * A mutable settings holder with three flags that default to false, a results flag, a game mode
 * and the bot boundaries.
 */
using UnityEngine;

class ShipBoundsData
{
    public bool ignoreOtherRequests = false;
    public bool useEaster=false;
    public bool endOfMatchAllowed = false;
    public bool displayResults;
    public BoundsBase gameMode = null;
    public Bounds botBoundaries;
}
