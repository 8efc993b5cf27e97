using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the experience at which each player level starts, keyed by level.
/// </summary>
internal sealed class GetPlayerLevelDataRequest : ServiceRequestBase9<IDictionary<uint, uint>>, LevelThresholdsRequest, Svelto.Tasks.ITask
{
    bool done;

    public GetPlayerLevelDataRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.GetPlayerLevelData.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetPlayerLevelData;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// Parameter 3 holds a table of level to experience; keys and values may come as any numeric
    /// type.
    /// </summary>
    protected override IDictionary<uint, uint> ParseResponse(OperationResponse response)
    {
        Hashtable table = (Hashtable)response.Parameters[3];
        Dictionary<uint, uint> thresholds = new Dictionary<uint, uint>(table.Count);
        foreach (KeyValuePair<object, object> entry in table)
        {
            thresholds[Convert.ToUInt32(entry.Key)] = Convert.ToUInt32(entry.Value);
        }
        done = true;
        return thresholds;
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
