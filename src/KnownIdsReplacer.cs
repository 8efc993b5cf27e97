/*
 * Replaces the contents of the shared ClientCache.pendingIds set with the injected ids, dropping
 * every previous entry.
 */
using Svelto.Tasks;

internal sealed class KnownIdsReplacer : RequestBase
{
	private System.Collections.Generic.HashSet<uint> knownIds;

	public void Inject(System.Collections.Generic.HashSet<uint> a)
	{
		knownIds = a;
	}

	public void Execute()
	{
		ClientCache.pendingIds.Clear();
		ClientCache.pendingIds.UnionWith(knownIds);
	}
}
