/*
 * Service request base that answers repeat executions from a process-wide cache holding the first
 * server response for each concrete request type. Execute either replays the cached response
 * straight into the base handler or registers with shared services. HandleResponse stores the
 * first response it sees and passes every response on.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.Tasks;
using UnityEngine;

internal abstract class CachedOperation<T> : ServiceRequestBase9<T>

{

    public CachedOperation(string name, string remote, int intention) :

        base(name, remote, intention)
    {
        serviceBehaviour.SetAlternativeBehaviour(Application.Quit, StringLookup.Lookup(1458736218));
    }

    /// <summary>
    /// Keyed by runtime type, so each subclass has one slot shared by all its instances.
    /// ClearCachedResponse empties that slot to force a new server round trip.
    /// </summary>
    private static Dictionary<Type, OperationResponse> cachedResponses = new Dictionary<Type, OperationResponse>();

    public override void Execute()

    {
        if (cachedResponses.ContainsKey(GetType()))
        {
            base.HandleResponse(cachedResponses[GetType()]);
        }

        else
        {
            SharedServices.GetInstance().AddHandler(new ServiceRegistration(this));
        }
    }

    public override void HandleResponse(OperationResponse serverResponse)

    {
        if (!cachedResponses.ContainsKey(GetType()))
        {
            cachedResponses.Add(GetType(), serverResponse);
        }

        else
        {
            Utility.Console.LogWarning(string.Concat(GetType(), StringLookup.Lookup(1458814054)));
        }

        base.HandleResponse(serverResponse);
    }

    public void ClearCachedResponse()

    {
        cachedResponses.Remove(GetType());
    }
}
