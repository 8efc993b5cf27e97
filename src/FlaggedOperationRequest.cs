/*
 * Reuses the base profile fetch request but gives it a new parameter dictionary that holds only
 * key 191 set to true.
 */
using System.Collections.Generic;

using Mothership;

using Simulation;
using Svelto.ServiceLayer;

internal sealed class FlaggedOperationRequest : ProfileFetchRequest
{
    /// <summary>
    /// Any parameters the base set are replaced, not merged.
    /// </summary>
    protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    { ExitGames.Client.Photon.OperationRequest request = base.CreateRequest(); Dictionary<byte, object> parameters = new Dictionary<byte, object>(); parameters.Add(191, true); request.Parameters = parameters; return request; }
}
