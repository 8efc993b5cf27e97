using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for the ranked and casual elo of the named players.
/// </summary>
internal sealed class PlayersEloRequest : ServiceRequestBase9<PlayersElo>, EloRequest
{
    string[] playerNames;

    public PlayersEloRequest() : base(StringLookup.Lookup(1458746903), WebServicesOperationCode.GetPlayersElo.ToString(), 3)
    {
    }

    public void Inject(string[] names)
    {
        playerNames = names;
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.GetPlayersElo;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 142, playerNames } },
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// Ranked ratings come under parameter 142 and casual ones under 143, each keyed by player
    /// name.
    /// </summary>
    protected override PlayersElo ParseResponse(OperationResponse response)
    {
        return new PlayersElo((Dictionary<string, double>)response.Parameters[142], (Dictionary<string, double>)response.Parameters[143]);
    }
}
