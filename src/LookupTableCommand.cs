/*
 * Publishes flag counts into the static CubeDataStore.FlagCounts. Inject stores the dictionary and
 * Execute replaces the shared value, so calling Execute before Inject writes null.
 */
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class LookupTableCommand : DataServiceBase, IServiceRequest<ReadOnlyDictionary<string, FlagCountMessage>>, IServiceRequest
{
    public void Inject(ReadOnlyDictionary<string, FlagCountMessage> flagCounts)
    {
        this.flagCounts = flagCounts;
    }

    public void Execute()
    {
        CubeDataStore.FlagCounts = this.flagCounts;
    }

    private ReadOnlyDictionary<string, FlagCountMessage> flagCounts;
}
