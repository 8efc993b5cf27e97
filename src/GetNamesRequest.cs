/*
 * Fetches a set of names from the chat service once, then serves later requests from the
 * GlobalState.BlockedNames cache.
 */
using System;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class GetNamesRequest : ChatRequestBase<HashSet<string>>, FriendListRequest4, IServiceRequest, IAnswerOnComplete<HashSet<string>>
{
    public GetNamesRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458748270), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 8;
    }

    public override void Execute()
    {
        // Once the cache is filled, no request is sent; the success callback gets a fresh copy,
        // and it is skipped if no answer or callback is set.
        if (GlobalState.BlockedNames != null)
        {
            if (serviceAnswer() != null && serviceAnswer().succeed != null)
            {
                serviceAnswer().succeed(new HashSet<string>(GlobalState.BlockedNames));
            }
        }
        else
        {
            base.Execute();
        }
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest() { OperationCode = GetOperationCode() };
    }

    /// <summary>
    /// Parameter 15 holds the names; the cache ignores case, so "Bob" and "bob" become one entry,
    /// and a copy is returned so callers can't alter the cache.
    /// </summary>
    protected override HashSet<string> ParseResponse(OperationResponse response)
    {
        string[] names = (string[])response.Parameters[15];
        GlobalState.BlockedNames = new HashSet<string>(names, StringComparer.InvariantCultureIgnoreCase);
        return new HashSet<string>(GlobalState.BlockedNames, StringComparer.InvariantCultureIgnoreCase);
    }
}
