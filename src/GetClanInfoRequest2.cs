/*
 * Builds operation 34 requesting one clan's details and turns the reply into a ClanDataAnswer. The
 * name set through Inject is sent under key 31. The parsed members, clan info and float value from
 * the reply are also written into SessionCache as a side effect.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer;
using Svelto.ServiceLayer;

internal sealed class GetClanInfoRequest2 : RequestBase2<ClanDataAnswer>, IClanInfoRequest, IServiceRequest<string>, IAnswerOnComplete<ClanDataAnswer>, IServiceRequest
{
    private string clanName;

    public GetClanInfoRequest2() : base(StringLookup.Lookup(1458766147), StringLookup.Lookup(1458765999), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 34;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // clanName stays null unless Inject was called before the request is built.
        param.Add((byte)31, this.clanName);
        return new OperationRequest
                   {
                       OperationCode = this.GetOperationCode(), 
                       Parameters = param
                   };
    }

    protected override ClanDataAnswer ParseResponse(OperationResponse ay)
    {
        // The response must carry a Hashtable array at key 36; each entry becomes one member, so
        // an empty array gives a clan with zero members.
        Hashtable[] membersArray = (Hashtable[])ay.Parameters[36];
        ClanMemberEntry[] members = new ClanMemberEntry[membersArray.Length];
        for (int i = 0; i < membersArray.Length; i++)
        {
            Hashtable enqueuMemberParam = membersArray[i];
            members[i] = ClanMemberEntry.FromHashtable(enqueuMemberParam);
        }

        float lastEngageTime = (float)ay.Parameters[51];
        string name = (string)ay.Parameters[31];
        string tag = (string)ay.Parameters[32];
        ClanType clanType = (ClanType)ay.Parameters[34];
        ClanInfo clanInfo = new ClanInfo(name, tag, clanType, members.Length);
        // The cache is replaced, not merged: members are keyed by Name, and Dictionary.Add throws
        // ArgumentException if two members share a name.
        SessionCache.itemsByKey = new Dictionary<string, ClanMemberEntry>();
        for (int j = 0; j < members.Length; j++)
        {
            ClanMemberEntry member = members[j];
            SessionCache.itemsByKey.Add(member.Name, member);
        }

        SessionCache.pendingProgress = lastEngageTime;
        SessionCache.currentClan = clanInfo;
        // lookupByKey is reset to an empty dictionary on every successful parse.
        SessionCache.lookupByKey = new Dictionary<string, ServerEndpoint>();
        return new ClanDataAnswer(clanInfo, members, lastEngageTime);
    }

    public void Inject(string clanName)
    {
        this.clanName = clanName;
    }
}
