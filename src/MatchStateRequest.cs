/*
 * Requests a ScoreEntry made of two unsigned IDs and a flag from the server using operation code
 * 58. Execute can answer at once from values cached in GlobalState instead of sending.
 * ParseResponse writes each reply back into GlobalState, so later calls can be served from that
 * cache.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class MatchStateRequest : ServiceRequestBase9<ScoreEntry>, LeagueRequest
{
    private bool skipCache;

    public MatchStateRequest()
        : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458809600), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 58;
    }

    /// <summary>
    /// Nothing here resets skipCache, so once Refresh is called every later Execute goes to the
    /// server.
    /// </summary>
    public void Refresh()
    {
        skipCache = true;
    }

    public override void Execute()
    {
        // When the cache is used, the answer succeeds at once and base.Execute, which sends the
        // request, is skipped.
        if (!skipCache)
        {
            uint? macId = GlobalState.RequestedSlot;
            if (macId.HasValue)
            {
                uint? lastOrderId = GlobalState.LastOrderId;
                if (lastOrderId.HasValue)
                {
                    bool? isSyncing = GlobalState.IsSyncing;
                    if (isSyncing.HasValue)
                    {
                        ScoreEntry result = new ScoreEntry(GlobalState.RequestedSlot.Value, GlobalState.LastPurchaseId.Value, GlobalState.IsSyncing.Value);
                        GetAnswer().succeed(result);
                        return;
                    }
                }
            }
        }
        base.Execute();
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // The request carries no parameters; the operation code alone selects the query.
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>()
        };
    }

    protected override ScoreEntry ParseResponse(OperationResponse response)
    {
        // The reply payload is a Hashtable under parameter key 66; if that entry is not a
        // Hashtable, data is null and the next line throws.
        Hashtable data = response.Parameters[66] as Hashtable;
        uint first = Convert.ToUInt32(data[StringLookup.Lookup(1458753850)]);
        uint second = Convert.ToUInt32(data[StringLookup.Lookup(1458753833)]);
        bool flag = Convert.ToBoolean(data[StringLookup.Lookup(1458809700)]);
        // These writes fill the cache that Execute checks.
        GlobalState.RequestedSlot = first;
        GlobalState.LastPurchaseId = second;
        GlobalState.IsSyncing = flag;
        return new ScoreEntry(first, second, flag);
    }
}
