using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Stores the clan of each player in CubeDataStore, replacing any earlier set.
/// </summary>
internal sealed class ClanMembersServiceRequest : ClanMembersRequest, IServiceRequest<ReadOnlyDictionary<string, ClanInfo>>, IServiceRequest
{
	public void Inject(ReadOnlyDictionary<string, ClanInfo> clans)
	{
		this.clans = clans;
	}

	public void Execute()
	{
		CubeDataStore.SetClans(this.clans);
	}

	private ReadOnlyDictionary<string, ClanInfo> clans;
}
