/*
 * Builds operation 41 with the injected key under parameter key 1, then answers from the session
 * cache without reading the response. Inject must run before the request is built, and the key
 * must match a cache key for anything to be dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Robocraft.GUI;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

internal sealed class FetchPlayerListRequest : RequestBase2<ClanMemberEntry[]>, KickRequest2
{
    string requestKey;
    public FetchPlayerListRequest() : base(StringLookup.Lookup(1458766448), StringLookup.Lookup(1458766418), 0)
    {
    }
    protected override byte GetOperationCode()
    {
        return 41;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = GetOperationCode(), Parameters = new System.Collections.Generic.Dictionary<byte, object>
            {
                {(byte) 1, requestKey}
            }
        };
    }
    /// <summary>
    /// Drops the requested key from the local cache and returns the entries that remain; the
    /// response content is not read.
    /// </summary>
    protected override ClanMemberEntry[] ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // A key not in the cache removes nothing; with cached keys a, b and c and key b, the
        // entries for a and c come back.
        if (SessionCache.itemsByKey.ContainsKey(requestKey))
        {
            SessionCache.itemsByKey.Remove(requestKey);
        }

        return EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values);
    }
    public void Inject(string key)
    {
        requestKey = key;
    }
}
