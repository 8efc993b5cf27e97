/*
 * Service request that answers at once with the shared ClientCache.pendingIds set and throws if
 * that set is null; SetAnswer must come before Execute.
 */
using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class UintSetRequest : ILoadDirtyCubeTypesRequest, IServiceRequest, IAnswerOnComplete<HashSet<uint>>
{
    private IServiceAnswer<HashSet<uint>> answer;

    public void Execute()
    {
        if (ClientCache.pendingIds == null)
        {
            throw new Exception(StringLookup.Lookup(1458804594));
        }
        this.answer.succeed(ClientCache.pendingIds);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<HashSet<uint>> answer)
    {
        this.answer = answer;
        return this;
    }
}
