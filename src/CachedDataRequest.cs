/*
 * Service request that answers at once with the cached flag counts. SetAnswer must run before
 * Execute, and Execute throws rather than answering while the store is uninitialized.
 */
using System;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class CachedDataRequest : ICachedDataRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, FlagCountMessage>>
{
	IServiceAnswer<ReadOnlyDictionary<string, FlagCountMessage>> serviceAnswer;

	public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, FlagCountMessage>> answer)
	{
		serviceAnswer = answer;
		
		return this;
	}
	
	public void Execute()
	{
        if (!CubeDataStore.FlagCounts.isInitialized)
        {
            throw new Exception(StringLookup.Lookup(1458760804));
        }

		serviceAnswer.succeed(CubeDataStore.FlagCounts);
	}
}
