/*
 * Asks the server for score values by username, sending operation 57 with the injected username
 * under key 31. The response must hold a string-to-int dictionary under key 48. Each cached clan
 * member whose name appears in that dictionary gets its value as season XP, and the dictionary is
 * returned wrapped in a StringIndexMap. isDone turns true after a parsed response, a failure or
 * cleanup, so callers can poll it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using ExitGames.Client.Photon;
using Svelto.IoC;

sealed class ServerSessionRequest : RequestBase2<StringIndexMap>, IGetPlayerScoreRequest, IServiceRequest<String>
{
    public ServerSessionRequest()
        : base("GetPlayerScore", StringLookup.Lookup(1458766780), 0)
    {
    }

    public bool isDone
    {
        get
        {
            return doneAnswer;
        }
    }

    private bool doneAnswer;

    private String username;

    protected override void OnCleanup()
    {
        base.OnCleanup();
        doneAnswer = true;
    }

    protected override byte GetOperationCode()
    {
        return 57;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        var parameters = new Dictionary<byte, Object>();

        parameters.Add((byte)31, username);

        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = parameters
        };
    }

    protected override StringIndexMap ParseResponse(OperationResponse response)
    {
        if (!response.Parameters.ContainsKey((byte) 48))
        {
            // A missing key 48 becomes an exception here rather than an empty result.
            throw new Exception("PlayerScoreCollection is required");
        }

        var scoreCollection = (Dictionary<string, Int32>)response.Parameters[(byte)48];

        // Iterates a copy of the cache, so changes to SessionCache.itemsByKey during the loop
        // cannot break enumeration.
        var tmp = new Dictionary<string, ClanMemberEntry>(SessionCache.itemsByKey);

        foreach (var item in tmp)
        {
            if (scoreCollection.ContainsKey(item.Value.Name))
            {
                item.Value.SetSeasonXp(scoreCollection[item.Value.Name]);
            }
        }

        doneAnswer = true;

        return new StringIndexMap(scoreCollection);
    }

    /// <summary>
    /// Method used to inject username
    /// </summary>
    public void Inject(string username)
    {
        this.username = username;
    }

    public override void Execute()
    {
        base.Execute();
    }

    protected override void FailWith(Exception e)
    {
        doneAnswer = true;
        base.FailWith(e);
    }
}
