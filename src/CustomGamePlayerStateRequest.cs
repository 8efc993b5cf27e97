/*
 * Builds the custom-game player-state operation from an injected GroupState; Inject must run
 * first, or the enum's default value is sent.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the server where the player now is: ready, queuing or in a battle.
/// </summary>
internal sealed class CustomGamePlayerStateRequest : QuitOnErrorCommand, SetGroupStateRequest
{
    GroupState state;

    public CustomGamePlayerStateRequest() : base(StringLookup.Lookup(1458716397), WebServicesOperationCode.CustomGamePlayerStateChanged.ToString(), 0)
    {
    }

    public void Inject(GroupState groupState)
    {
        state = groupState;
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.CustomGamePlayerStateChanged;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // Key 174 carries the state as its int value, and it is the only parameter.
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 174, (int)state } },
            OperationCode = GetOperationCode()
        };
    }
}
