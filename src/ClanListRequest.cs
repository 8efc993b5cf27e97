/*
 * Service request that answers with the clan dictionary held in CubeDataStore. SetAnswer must be
 * called before Execute, and Execute throws instead of answering while the store is not
 * initialized.
 */
using System;
using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class ClanListRequest : IClanListRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, ClanInfo>>
{
	private IServiceAnswer<ReadOnlyDictionary<string, ClanInfo>> _answer;

	public void Execute()
	{
		if (!CubeDataStore.GetClans().isInitialized)
		{
			throw new Exception(StringLookup.Lookup(1458760762));
		}
		_answer.succeed(CubeDataStore.GetClans());
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, ClanInfo>> answer)
	{
		_answer = answer;
		return this;
	}
}
