/*
 * Builds the post-battle XP distribution operation from an injected map of player to XP, and
 * exposes isDone so a caller can poll it. The flag turns true when a response arrives or when the
 * request fails.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Sends the season experience that each player earned in the battle, for the server to share
/// out to their clans.
/// </summary>
internal sealed class DistributeSeasonXpRequest : ServiceCommandBase, SeasonXpRequest
{
    private StringIntMap playerXp;
    private bool done;

    public DistributeSeasonXpRequest() : base(StringLookup.Lookup(1458746903), SocialOperationCode.DistributePostBattleXPUpdatesRequest.ToString(), 0)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    public void Inject(StringIntMap xpByPlayer)
    {
        playerXp = xpByPlayer;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.DistributePostBattleXPUpdatesRequest;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // The map is copied into a new Dictionary when the request is built, so later edits to it
        // do not reach this request; Inject must run first.
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.PlayerXPInputsForDistribution, new Dictionary<string, int>(playerXp) } }
        };
    }

    public override void HandleOperationResponse(OperationResponse response)
    {
        done = true;
        base.HandleOperationResponse(response);
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
