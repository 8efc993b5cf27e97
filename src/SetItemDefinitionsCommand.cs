/*
 * Holds an injected read-only dictionary of player records and, on Execute, assigns it to the
 * static CubeDataStore.Players.
 */
using Axion;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using System.CodeDom.Compiler;

internal sealed class SetItemDefinitionsCommand : ClanStatsRequest, IServiceRequest<ReadOnlyDictionary<string, PlayerRecord>>, IServiceRequest
{
	public void Inject(ReadOnlyDictionary<string, PlayerRecord> value)
	{
		this.definitions = value;
	}

	public void Execute()
	{
		// Inject must run before this.
		CubeDataStore.Players = this.definitions;
	}

	private ReadOnlyDictionary<string, PlayerRecord> definitions;
}
