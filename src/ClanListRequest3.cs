/*
 * Fetches one clan's data from the social server and caches it. Inject stores the clan name, and
 * CreateOperationRequest sends that name as the only parameter. ParseResponse turns the reply into
 * ClanMemberEntry objects, a ClanInfo and a progress value, then returns them as a ClanDataAnswer.
 * Parsing also overwrites shared SessionCache state, so each parsed response replaces the cached
 * member map and endpoint lookup of any earlier clan.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the social server for one clan by name and caches its members, progress and info in
/// SessionCache.
/// </summary>
sealed class ClanListRequest3 : RequestBase2<ClanDataAnswer>, ClanDataRequest3, IServiceRequest<string>
{
    /// <summary>
    /// Set only by Inject. CreateOperationRequest sends it as it is, so it is still null if Inject
    /// was not called first.
    /// </summary>
    string clanName;

    public ClanListRequest3() : base(StringLookup.Lookup(1458830261), StringLookup.Lookup(1458830217), 0)
    {
    }

    protected override ClanDataAnswer ParseResponse(OperationResponse response)
    {
        Hashtable[] rawMembers = (Hashtable[])response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanMembers];
        ClanMemberEntry[] members = new ClanMemberEntry[rawMembers.Length];
        for (int i = 0; i < rawMembers.Length; i++)
        {
            Hashtable rawMember = rawMembers[i];
            members[i] = ClanMemberEntry.FromHashtable(rawMember);
        }
        // The boxed value must be a float; a boxed double or int in this slot makes the unboxing
        // cast throw.
        float progress = (float)response.Parameters[(byte)51];
        string name = (string)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanName];
        string description = (string)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanDescription];
        ClanType type = (ClanType)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanType];
        // The member count comes from the parsed array, so three member hashtables give a count of
        // 3.
        ClanInfo clan = new ClanInfo(name, description, type, members.Length);
        // A new dictionary replaces the previous clan's members instead of merging with them. Add
        // throws on two members with the same Name, which leaves the cache partly filled.
        SessionCache.itemsByKey = new Dictionary<string, ClanMemberEntry>();
        for (int j = 0; j < members.Length; j++)
        {
            ClanMemberEntry member = members[j];
            SessionCache.itemsByKey.Add(member.Name, member);
        }
        SessionCache.pendingProgress = progress;
        SessionCache.currentClan = clan;
        // The endpoint lookup is reset to empty for the new clan; nothing here fills it again.
        SessionCache.lookupByKey = new Dictionary<string, ServerEndpoint>();
        return new ClanDataAnswer(clan, members, progress);
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialServiceLayer.Photon.SocialOperationCode.AcceptClanInvite;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>
        {
            {
                (byte)SocialServiceLayer.Photon.SocialParameterCode.ClanName,
                this.clanName
            }
        };
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = parameters
        };
    }

    /// <summary>
    /// Must run before the request is built, because CreateOperationRequest reads the stored name.
    /// </summary>
    public void Inject(string clanName)
    {
        this.clanName = clanName;
    }
}
